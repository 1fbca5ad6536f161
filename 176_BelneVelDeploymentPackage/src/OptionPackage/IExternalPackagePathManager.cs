using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Provides the temporary paths of packages.
    /// </summary>
    public interface IExternalPackagePathManager
    {
        /// <summary>
        /// Returns the path in the local folder of the package which is used as backup
        /// during the KRC installation. Risk of overwriting the local data. Consider other
        /// approach.
        /// </summary>
        /// <param name="optionPackageInfo">Object with package information</param>
        string GetTemporaryPathOfPackage([NotNull] OptionPackageInfo optionPackageInfo);
    }
}
