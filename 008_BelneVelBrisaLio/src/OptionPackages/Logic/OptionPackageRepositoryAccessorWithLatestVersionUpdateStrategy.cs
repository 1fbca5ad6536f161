/*
 * Replaces the exact-version search of the base accessor with a search for the newest usable
 * version of a package. FindPackage asks the on-demand path manager for the package's version
 * folders and keeps those whose names the path provider parses as a version. It walks them from
 * the highest version to the lowest. The first folder holding a package file that passes the file
 * checker wins. That result reports NewerVersionAvailable when its version is above the requested
 * one, and Available otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    public sealed class OptionPackageRepositoryAccessorWithLatestVersionUpdateStrategy :
        OptionPackageRepositoryAccessor
    {
        private readonly IOnDemandOptionPackageRepositoryPathManager onDemandOptionPackageRepositoryPathManager;

        public OptionPackageRepositoryAccessorWithLatestVersionUpdateStrategy
        (
            [NotNull] IFileInfoFactory                    fileInfoFactory,
            [NotNull] IDirectoryInfoFactory               directoryInfoFactory,
            [NotNull] IOptionPackageRepositoryPathProvider optionPackageRepositoryPathProvider,
            [NotNull] IOptionPackageFileChecker           optionPackageFileChecker,
            [NotNull] IOnDemandOptionPackageRepositoryPathManager onDemandOptionPackageRepositoryPathManager
        ) : base
        (
            fileInfoFactory,
            directoryInfoFactory,
            optionPackageRepositoryPathProvider,
            optionPackageFileChecker
        )
        {
            this.onDemandOptionPackageRepositoryPathManager = onDemandOptionPackageRepositoryPathManager ??
                                           throw new ArgumentNullException(nameof(onDemandOptionPackageRepositoryPathManager));
        }

        /// <summary>
        /// Ignores the path provider's relative paths; the requested version is only compared
        /// against and reported when nothing usable is found.
        /// </summary>
        protected override OptionPackageFindResult FindPackage
        (
            [NotNull] string            repositoryPath,
            [NotNull] LandaliaOptionPackageName packageName,
            [NotNull] Version           packageVersion
        )
        {
            var versionDirectories =
                onDemandOptionPackageRepositoryPathManager.GetVersionedDirectoryNames(repositoryPath,
                                                                                      packageName);
            return FindLatestVersionedPackageInVersionDirectories
                (
                 packageName,
                 packageVersion,
                 versionDirectories
                );
        }

        /// <summary>
        /// Example: requested 2.0 with folders 3.1, 2.5 and 1.0, where the 3.1 file fails the
        /// check. 3.1 is tried first and skipped, then 2.5 passes, giving NewerVersionAvailable
        /// with Version 2.5. If only 1.0 passed, the result would be Available with Version 1.0,
        /// because any version not above the requested one reports Available.
        /// </summary>
        private OptionPackageFindResult FindLatestVersionedPackageInVersionDirectories
        (
            LandaliaOptionPackageName            packageName,
            Version                          packageVersion,
            IEnumerable<IDirectoryInfo> versionDirectories
        )
        {
            var result = new OptionPackageFindResult
                         {
                             Version             = packageVersion,
                             PackageAvailability = OptionPackageAvailability.PackageNotExists
                         };
            foreach (var versionDirectory in GetVersionDirectoryInfos(versionDirectories))
            {
                // The name is built from the package name's string form plus KopExtension, and
                // only the top level of the version folder is searched.
                var packagePath = versionDirectory.Directory
                                                  .EnumerateFiles($"{packageName}{OptionPackageAccess.KopExtension}",
                                                                  SearchOption.TopDirectoryOnly)
                                                  .FirstOrDefault();
                // A folder without the file is skipped without touching Exception.
                if (packagePath == null)
                {
                    continue;
                }

                var validationResult = OptionPackageFileChecker.CheckFile(packagePath.FullName);
                // Set even for a failing file, so that when no folder passes, the result carries
                // the exception of the last file that failed the check.
                result.Exception = validationResult.Exception;
                if (validationResult.Availability != OptionPackageAvailability.Available)
                {
                    continue;
                }

                result.Version = versionDirectory.Version;
                result.PackageAvailability = versionDirectory.Version > packageVersion
                                                 ? OptionPackageAvailability.NewerVersionAvailable
                                                 : OptionPackageAvailability.Available;
                result.PackageFileInfo = packagePath;
                result.Version         = versionDirectory.Version;
                result.Exception       = null;
                return result;
            }

            // Nothing usable: availability stays PackageNotExists, Version is the requested one,
            // and Exception is null or comes from the last failing file.
            return result;
        }

        /// <summary>
        /// Folders whose names do not parse as versions are dropped; the rest are collected in
        /// full, then returned as a query that sorts them by descending version when the caller
        /// enumerates it.
        /// </summary>
        private IEnumerable<VersionDirectoryInfo> GetVersionDirectoryInfos(IEnumerable<IDirectoryInfo> versionDirectories)
        {
            var directoriesWithCorrectVersion = new List<VersionDirectoryInfo>();
            foreach (var directoryInfo in versionDirectories)
            {
                if (OptionPackageRepositoryPathProvider
                    .TryGetVersionFromFolderName
                    (
                     directoryInfo,
                     out var version,
                     out _
                    ))
                {
                    var versionDirectoryInfo = new VersionDirectoryInfo(directoryInfo, version);
                    directoriesWithCorrectVersion.Add(versionDirectoryInfo);
                }
            }

            return
                from version in directoriesWithCorrectVersion
                orderby version.Version descending
                select version;
        }

        /// <summary>
        /// Pairs a folder with the version parsed from its name, so that sorting and reporting need
        /// not parse the name again.
        /// </summary>
        private sealed class VersionDirectoryInfo
        {
            public VersionDirectoryInfo
            (
                [NotNull] IDirectoryInfo directory,
                [NotNull] Version        version
            )
            {
                Directory = directory ?? throw new ArgumentNullException(nameof(directory));
                Version   = version   ?? throw new ArgumentNullException(nameof(version));
            }

            public IDirectoryInfo Directory { get; }

            public Version Version { get; }
        }
    }
}
