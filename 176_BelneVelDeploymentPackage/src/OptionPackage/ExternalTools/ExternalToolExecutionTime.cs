namespace BelneVel.DeploymentPackage.OptionPackage.ExternalTools
{
    /// <summary>
    /// Enum defining the point in time when a external application compensation is called.
    /// </summary>
    public enum ExternalToolExecutionTime
    {
        /// <summary>
        /// Call compensation after the option setup has run.
        /// </summary>
        AfterOptionSetup,

        /// <summary>
        /// Call compensation before the option setup has run.
        /// </summary>
        BeforeOptionSetup,

        /// <summary>
        /// Call at the normal point of the installation.
        /// </summary>
        Normal,

        /// <summary>
        /// Call while the installation is prepared.
        /// </summary>
        Prepare,

        /// <summary>
        /// Call before the package files are copied.
        /// </summary>
        BeforeCopy,

        /// <summary>
        /// Call after the package files are copied.
        /// </summary>
        AfterCopy,
    }
}
