namespace BelneVel.DeploymentPackage.OptionPackage
{
    using BelneVel.DeploymentPackage.Installer;

    /// <summary>
    /// Interface for accessing the file elements which were overwrite by a prior option installation.
    /// </summary>
    public interface ICustomModifiedElementAction
    {
        /// <summary>
        /// Gets the install action
        /// </summary>
        InstallAction InstallAction { get; }

        /// <summary>
        /// Gets or sets the resource key of the action
        /// </summary>
        string ResourceKey { get; set; }
    }
}
