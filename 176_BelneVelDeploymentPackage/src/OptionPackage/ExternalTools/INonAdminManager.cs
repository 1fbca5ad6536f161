namespace BelneVel.DeploymentPackage.OptionPackage.ExternalTools
{
    /// <summary>
    /// Interface for <see cref="NonAdminManager"/>.
    /// </summary>
    public interface INonAdminManager
    {
        /// <summary>
        /// Gets a value indicating whether the LANDALIA Non-Admin Service that handles <see cref="LandaliaUserLevel"/>.NonAdmin is installed.
        /// </summary>
        /// <returns>A value indicating whether the LANDALIA Non-Admin Service that handles <see cref="LandaliaUserLevel"/>.NonAdmin is installed.</returns>
        bool IsNonAdminInstalled();
    }
}
