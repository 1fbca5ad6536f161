namespace BelneVel.DeploymentPackage.OptionPackage.Dependencies
{
    /// <summary>
    /// Contains information about a Changed Version
    /// </summary>
    public class ChangedVersion
    {
        /// <summary>
        /// Gets or sets the dependency identifier.
        /// </summary>
        /// <value>The dependency identifier.</value>
        public string DependencyIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the source version.
        /// </summary>
        /// <value>The source version.</value>
        public string SourceVersion { get; set; }

        /// <summary>
        /// Gets or sets the target version.
        /// </summary>
        /// <value>The target version.</value>
        public string TargetVersion { get; set; }
    }
}
