namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Controls
{
    /// <summary>
    /// Current view mode of the multiprog connections editor.
    /// </summary>
    internal enum ConnectionsViewMode
    {
        /// <summary>
        /// The connections are hidden.
        /// </summary>
        Hidden,

        /// <summary>
        /// The connections are visible.
        /// </summary>
        Visible,
        NoConnections = Hidden
    }
}
