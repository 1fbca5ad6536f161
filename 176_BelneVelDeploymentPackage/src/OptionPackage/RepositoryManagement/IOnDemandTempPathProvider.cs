using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement
{
    /// <summary>
    /// Provides the path for temporary files used within the OnDemand interface.
    /// </summary>
    public interface IOnDemandTempPathProvider
    {
        /// <summary>
        /// Gets the temporary path.
        /// </summary>
        /// <returns>The temporary path</returns>
        string GetTempPath();
    }
}
