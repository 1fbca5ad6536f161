namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Defines a checker object, which returns information about installed LANDALIA CPC system.
    /// </summary>
    public interface ILandaliaCpcChecker
    {
        /// <summary>
        /// Gets the directory to the alternative "windows/system32" directory.
        /// </summary>
        string AlternativeCpcDirectory { get; }

        /// <summary>
        /// Gets the LANDALIA CPC installation folder from it's windows docker value.
        /// </summary>
        /// <returns>Returns the directory of the CPC installation folders.</returns>
        string GetLandaliaCpcInstallationFolder();

        /// <summary>
        /// Checks if LANDALIA CPC installed
        /// </summary>
        /// <returns>Return true if Landalia CPC is installed. Otherwise false.</returns>
        bool IsLandaliaCpcInstalled();
    }
}
