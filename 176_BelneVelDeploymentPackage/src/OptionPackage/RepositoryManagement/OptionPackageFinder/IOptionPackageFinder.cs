using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement.OptionPackageFinder
{
    /// <summary>
    /// Finds option packages
    /// </summary>
    public interface IOptionPackageFinder
    {
        /// <summary>
        /// Specifies the order in which the package finder will ask its sources for option packages if it can't find one package locally.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The package that will be returned belongs to that <see cref="IOptionPackageFinder"/> with the lowest ordinal value.
        /// Example: So if finder A has source DynamicProfile with ordinal 0 and finder B has source AnotherProfile with ordinal 1, then and only then the package will be returned from the DynamicProfile.
        /// Attention: If for example a finder only looks for one specific package location (with name and version in folder name), that's PackageName and PackageVersion for example,
        /// its a good idea not to return a package from that finder that has not the speciefied package name and version.
        /// So for this case this finder should insist a successful status with no reference to a package, first or higher ordinal finders will take over.
        /// </para>
        /// </remarks>
        int Ordinal { get; }

        /// <summary>
        /// Specifies from what source locations the package finder will return option packages.
        /// </summary>
        PackagePlace Source { get; }

        /// <summary>
        /// Finds the option package.
        /// </summary>
        /// <param name="optionPackageInfo">The option package information.</param>
        /// <param name="cancellationToken">Token to cancel the running task.</param>
        Task<PackageFindResult> FindPackage([NotNull] OptionPackageInfo optionPackageInfo, CancellationToken cancellationToken);
    }
}
