using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.CoreUtil.IO;

namespace BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement
{
    /// <summary>
    /// Provides the option package path information.
    /// </summary>
    public interface IOptionPackageRepositoryPathProvider
    {
        /// <summary>
        /// Gets the count of different version directory types.
        /// </summary>
        int PackageVersionDirectoryTypeCount { get; }

        /// <summary>
        /// Gets the processing order of the version directory type.
        /// </summary>
        /// <param name="packageVersionDirectoryType">The package version directory type.</param>
        int GetProcessingOrderOfVersionDirectoryType(OptionPackageVersionDirectoryTypes packageVersionDirectoryType);
                
        /// <summary>
        /// Gets the relative paths of an option package.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="version">The version.</param>
        IEnumerable<string> GetRelativePathsOfPackage([NotNull] string name, [NotNull] System.Version version);

        /// <summary>
        /// Gets the version folder names.
        /// </summary>
        /// <param name="version">The version.</param>
        IEnumerable<string> GetVersionFolderNames([NotNull] System.Version version);

        /// <summary>
        /// Tries the get version from folder name.
        /// </summary>
        /// <param name="packageVersionedDirectory">The package versioned directory.</param>
        /// <param name="version">The version.</param>
        /// <param name="versionDirectoryType">Type of the version directory.</param>
        bool TryGetVersionFromFolderName(
            [NotNull] IDirectoryInfo packageVersionedDirectory, [CanBeNull] out System.Version version,
            out OptionPackageVersionDirectoryTypes versionDirectoryType);

        /// <summary>
        /// Tries the get version from folder name.
        /// </summary>
        /// <param name="packageVersionedDirectoryPath">The package versioned directory path.</param>
        /// <param name="version">The version.</param>
        /// <param name="versionDirectoryType">Type of the version directory.</param>
        bool TryGetVersionFromFolderName(
            [NotNull] string packageVersionedDirectoryPath, [CanBeNull] out System.Version version,
            out OptionPackageVersionDirectoryTypes versionDirectoryType);
    }
}
