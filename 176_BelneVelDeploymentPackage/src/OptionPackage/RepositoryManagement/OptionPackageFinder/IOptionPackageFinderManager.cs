using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement.OptionPackageFinder
{
    /// <summary>
    /// Manages option package finders
    /// </summary>
    public interface IOptionPackageFinderManager
    {
        /// <summary>
        /// Finds the option package.
        /// </summary>
        /// <param name="optionPackageInfo">The option package information.</param>
        /// <param name="cancellationToken">Token to cancel the running task.</param>
        Task<PackageFindResult> FindPackage([NotNull] OptionPackageInfo optionPackageInfo, CancellationToken cancellationToken);
    }
}
