namespace BelneVel.DeploymentPackage.OptionPackage.ExternalTools
{
    /// <summary>
    /// Enum defining when a external application compensation is called.
    /// </summary>
    public enum ExternalToolExecutionType
    {
        /// <summary>
        /// Starts executables or batch files when an option is installed.
        /// </summary>
        Install,

        /// <summary>
        /// Starts executables or batch files when an option is uninstalled.
        /// </summary>
        Uninstall,

        /// <summary>
        /// Starts before the option setup.
        /// </summary>
        Before,

        /// <summary>
        /// Starts after the option setup.
        /// </summary>
        After,

        /// <summary>
        /// Starts at the installation step given by the execution time.
        /// </summary>
        Startup,
    }
}
