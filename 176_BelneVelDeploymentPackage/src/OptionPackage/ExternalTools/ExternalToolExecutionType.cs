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
    }
}
