using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.DeploymentPackage.OptionPackage;

namespace BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement
{
    /// <summary>
    /// Provides access to an option repository.
    /// </summary>
    public interface IOptionPackageRepositoryAccessor
    {
        /// <summary>
        /// Gets the names of the option packages.
        /// </summary>
        IEnumerable<string> GetOptionPackageNames([NotNull] string repositoryPath);

        /// <summary>
        /// Determines whether there is an option package with the specified name and version.
        /// </summary>
        /// <param name="repositoryPath">The repository path.</param>
        /// <param name="packageName">Name of the package.</param>
        /// <param name="version">The version.</param>
        IOptionPackageCheckResult IsOptionPackageExists(
            [NotNull] string repositoryPath,
            [NotNull] LandaliaOptionPackageName packageName,
            [NotNull] System.Version version);
    }
}
