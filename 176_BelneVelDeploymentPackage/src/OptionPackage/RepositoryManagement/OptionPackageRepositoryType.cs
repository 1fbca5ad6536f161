namespace BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement
{
    /// <summary>
    /// Provides information about the type of an option repository.
    /// </summary>
    public enum OptionPackageRepositoryType
    {
        /// <summary>
        /// The option repository persists.
        /// </summary>
        Persistent,

        /// <summary>
        /// The option repository is temporary.
        /// </summary>
        Temporary,

        /// <summary>
        /// The option repository is temporary and will be cleaned up.
        /// </summary>
        TemporaryAutoCleanUp,
        LocalAdHoc,
        LocalTemporary
    }
}
