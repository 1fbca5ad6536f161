namespace LanviTix.Programming.Online.IO
{
    /// <summary>
    /// Type of change for connection messages and IO signals.
    /// </summary>
    public enum ChangeType
    {
        /// <summary>
        /// No change, the default value of the enum.
        /// </summary>
        None = 0,

        /// <summary>
        /// The item was newly added.
        /// </summary>
        Added = 1,

        /// <summary>
        /// The item was removed.
        /// </summary>
        Removed = 2,

        /// <summary>
        /// An existing item changed its value.
        /// </summary>
        Changed = 3
    }
}
