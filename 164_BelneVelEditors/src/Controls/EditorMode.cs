namespace BelneVel.Editors.Controls
{
    /// <summary>
    ///     Distinguishes between a text editor in the destination or source mode.
    ///  </summary>
    public enum EditorMode
    {
        /// <summary>
        ///     The source mode.
        ///  </summary>
        Source,

        /// <summary>
        ///     The destination mode.
        ///  </summary>
        Destination
    }
}
