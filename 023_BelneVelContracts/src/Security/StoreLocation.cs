namespace BelneVel.Contracts.Security
{
    /// <summary>
    /// The location where certificates are stored.
    /// </summary>
    public enum StoreLocation
    {
        /// <summary>
        /// The file system.
        /// </summary>
        FileSystem = 0,

        /// <summary>
        /// The certificate store of the current user.
        /// </summary>
        CurrentUser = 1,

        /// <summary>
        /// The certificate store of the local machine.
        /// </summary>
        LocalMachine = 2
    }
}
