using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement
{
    /// <summary>
    /// Creates option repositories.
    /// </summary>
    public interface IOnDemandOptionPackageRepositoryFactory
    {
        /// <summary>
        /// Creates an option repository.
        /// </summary>
        IOnDemandOptionPackageRepositoryAccessor CreateRepository([NotNull] string repositoryName);
    }
}
