/*
 * Reads an on-disk option package repository laid out as one folder per package, one folder per
 * version inside it, and in each a file named after the package with KopExtension.
 * GetOptionPackageNames scans that layout to list package names. IsOptionPackageExists validates
 * its arguments and hands over to the virtual FindPackage. The base FindPackage asks the path
 * provider for the relative paths of one exact package version, checks each file with the file
 * checker and reports the first available one; the latest-version subclass overrides that search.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    public class OptionPackageRepositoryAccessor : IOptionPackageRepositoryAccessor
    {
        /// <summary>
        /// These dependencies are protected so that the derived accessor can reuse them in its own
        /// FindPackage.
        /// </summary>
        [NotNull]
        protected readonly IDirectoryInfoFactory DirectoryInfoFactory;

        [NotNull]
        protected readonly IFileInfoFactory FileInfoFactory;

        [NotNull]
        protected readonly IOptionPackageFileChecker OptionPackageFileChecker;

        [NotNull]
        protected readonly IOptionPackageRepositoryPathProvider OptionPackageRepositoryPathProvider;

        public OptionPackageRepositoryAccessor
        (
            [NotNull] IFileInfoFactory fileInfoFactory,
            [NotNull] IDirectoryInfoFactory directoryInfoFactory,
            [NotNull] IOptionPackageRepositoryPathProvider optionPackageRepositoryPathProvider,
            [NotNull] IOptionPackageFileChecker optionPackageFileChecker
        )
        {
            FileInfoFactory                = fileInfoFactory ?? throw new ArgumentNullException(nameof(fileInfoFactory));
            DirectoryInfoFactory           = directoryInfoFactory ??
                                             throw new ArgumentNullException(nameof(directoryInfoFactory));
            OptionPackageRepositoryPathProvider = optionPackageRepositoryPathProvider ??
                                                  throw new ArgumentNullException(
                                                                                  nameof(optionPackageRepositoryPathProvider));
            OptionPackageFileChecker = optionPackageFileChecker ??
                                       throw new ArgumentNullException(nameof(optionPackageFileChecker));
        }

        /// <summary>
        /// Returns package folder names in lowercase (current culture), each once; a folder counts
        /// if at least one of its subfolders has a name the path provider accepts as a version and
        /// holds the package file. Folders with no such subfolder are left out.
        /// </summary>
        public IEnumerable<string> GetOptionPackageNames([NotNull] string repositoryPath)
        {
            if (string.IsNullOrWhiteSpace(repositoryPath))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(repositoryPath));
            }

            try
            {
                return DirectoryInfoFactory.Create(repositoryPath)
                                           .GetDirectories()
                                           .SelectMany(x => x.GetDirectories())
                                           .Where
                                           (
                                            x =>
                                            {
                                                return OptionPackageRepositoryPathProvider
                                                    .TryGetVersionFromFolderName
                                                    (
                                                     x,
                                                     out _,
                                                     out _
                                                    );
                                            }
                                           )
                                           .Where
                                           (
                                            x =>
                                            {
                                                // The file looked for is named after the package
                                                // folder (x.Parent), not after the version folder,
                                                // and only the top level of the version folder is
                                                // searched.
                                                return x.EnumerateFiles(x.Parent.Name + OptionPackageAccess.KopExtension,
                                                                        SearchOption.TopDirectoryOnly)
                                                        .Any();
                                            }
                                           )
                                           .Select(x => x.Parent.Name.ToLower(CultureInfo.CurrentCulture))
                                           .DistinctBy(packageName => packageName)
                                           .ToArray();
            }
            catch (SecurityException)
            {
                return Enumerable.Empty<string>();
            }
            catch (UnauthorizedAccessException)
            {
                return Enumerable.Empty<string>();
            }
            catch (DirectoryNotFoundException)
            {
                return Enumerable.Empty<string>();
            }
        }

        public IOptionPackageCheckResult IsOptionPackageExists
        (
            [NotNull] string                 repositoryPath,
            [NotNull] LandaliaOptionPackageName  packageName,
            [NotNull] Version                version
        )
        {
            if (string.IsNullOrWhiteSpace(repositoryPath))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(repositoryPath));
            }

            if (packageName == null)
            {
                throw new ArgumentNullException(nameof(packageName));
            }

            if (version == null)
            {
                throw new ArgumentNullException(nameof(version));
            }

            return FindPackage(repositoryPath, packageName, version);
        }

        /// <summary>
        /// Candidates are tried in the order the path provider returns them. Availability and
        /// Exception always reflect the last candidate checked, and the first Available candidate
        /// ends the search with a new file info and a cleared exception. With no candidates the
        /// result stays PackageNotExists, with a null Exception and no file info.
        /// </summary>
        protected virtual OptionPackageFindResult FindPackage
        (
            [NotNull] string            repositoryPath,
            [NotNull] LandaliaOptionPackageName packageName,
            [NotNull] Version           packageVersion
        )
        {
            var result = new OptionPackageFindResult
                         {
                             Version              = packageVersion,
                             PackageAvailability  = OptionPackageAvailability.PackageNotExists
                         };
            foreach (var packagePath in GetOptionPackageAbsolutePaths(repositoryPath, packageName, packageVersion))
            {
                var packageFullPath = packagePath.FullName;
                var validationResult = OptionPackageFileChecker.CheckFile(packageFullPath);
                result.PackageAvailability = validationResult.Availability;
                if (validationResult.Availability == OptionPackageAvailability.Available)
                {
                    result.PackageFileInfo = FileInfoFactory.Create(packageFullPath);
                    result.Exception       = null;
                    return result;
                }

                result.Exception = validationResult.Exception;
            }

            return result;
        }

        /// <summary>
        /// The argument checks run as soon as this method is called because the enumeration lives
        /// in the local iterator; if this method itself used yield return, the checks would wait
        /// until first enumeration.
        /// </summary>
        [NotNull]
        private IEnumerable<IFileInfo> GetOptionPackageAbsolutePaths
        (
            [NotNull]   string repositoryPath,
            [NotNull]   LandaliaOptionPackageName packageName,
            [NotNull]   Version version
        )
        {
            if (packageName == null)
            {
                throw new ArgumentNullException(nameof(packageName));
            }

            if (version == null)
            {
                throw new ArgumentNullException(nameof(version));
            }

            if (string.IsNullOrWhiteSpace(repositoryPath))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(repositoryPath));
            }

            return GetPackagePathsInRepository();

            IEnumerable<IFileInfo> GetPackagePathsInRepository()
            {
                var relativePackagePaths =
                    OptionPackageRepositoryPathProvider.GetRelativePathsOfPackage((string)packageName, version);

                foreach (var relativePath in relativePackagePaths)
                {
                    // If a provided path is rooted, Path.Combine returns it unchanged and
                    // repositoryPath is ignored.
                    var absolutePath = Path.Combine(repositoryPath, relativePath);
                    // Paths are yielded one at a time, so FindPackage stops creating file infos
                    // once it finds an available package.
                    yield return FileInfoFactory.Create(absolutePath);
                }
            }
        }

        /// <summary>
        /// Mutable so that FindPackage and its overrides can fill it step by step; Version is the
        /// requested version in the base search and the found version in the subclass.
        /// </summary>
        protected class OptionPackageFindResult : IOptionPackageCheckResult
        {
            public Exception Exception { get; set; }

            public OptionPackageAvailability PackageAvailability { get; set; }

            public IFileInfo PackageFileInfo { get; set; }

            public Version Version { get; set; }
        }
    }
}
