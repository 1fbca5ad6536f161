namespace BelneVel.DeploymentPackage.Installer.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using AtomsServices.OptionHandling.DependencyNode.Interfaces;
    using CoreUtil.ExtensionMethods;
    using CoreUtil.IO.Compression.Zip;
    using JetBrains.Annotations;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using DeploymentPackage.OptionPackage;
    using BelneVel.Contracts.DeviceInfo;

    /// <summary>
    /// File cache for a KOP file that gets its information from the KOP file itself
    /// </summary>
    public class MemoryKopFileCache : KopFileCacheBase
    {
        /// <summary>
        /// The file element cache
        /// </summary>
        private List<FileElementInfo> fileElementsCache;

        /// <summary>
        /// Initializes a new instance of the <see cref="MemoryKopFileCache" /> class.
        /// </summary>
        /// <param name="optionPackagePath">The path to the option package</param>
        /// <param name="option">The option that is of the kop file.</param>
        /// <param name="firmwareVersion">The firmware version of the active controller</param>
        /// <param name="controllerType">The type of the controller</param>
        /// <param name="installedOptions">The installed options.</param>
        /// <param name="dependencyFileInfoBuilder">The dependency file info builder to use.</param>
        /// <param name="dependencyFileInformationMatcher">The dependency file information matcher to use.</param>
        public MemoryKopFileCache(
            string optionPackagePath,
            [NotNull] IOptionDescription option,
            [NotNull] Version firmwareVersion,
            ControllerType controllerType,
            [NotNull] ICollection<IOptionDescription> installedOptions,
            [NotNull] IDependencyFileInfoBuilder dependencyFileInfoBuilder,
            [NotNull] IDependencyFileInformationMatcher dependencyFileInformationMatcher)
            : base(optionPackagePath, option, installedOptions, firmwareVersion, controllerType, dependencyFileInfoBuilder, dependencyFileInformationMatcher)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MemoryKopFileCache" /> class.
        /// </summary>
        /// <param name="optionPackagePath">The path to the option package</param>
        /// <param name="option">The option that is of the kop file.</param>
        /// <param name="firmwareVersion">The firmware version of the active controller</param>
        /// <param name="controllerType">The type of the controller</param>
        /// <param name="fileElements">The file element infos.</param>
        /// <param name="installedOptions">The installed options.</param>
        /// <param name="dependencyFileInfoBuilder">The dependency file info builder to use.</param>
        /// <param name="dependencyFileInformationMatcher">The dependency file information matcher to use.</param>
        internal MemoryKopFileCache(
            string optionPackagePath,
            IOptionDescription option,
            Version firmwareVersion,
            ControllerType controllerType,
            IEnumerable<FileElementInfo> fileElements,
            ICollection<IOptionDescription> installedOptions,
            IDependencyFileInfoBuilder dependencyFileInfoBuilder,
            IDependencyFileInformationMatcher dependencyFileInformationMatcher)
            : this(optionPackagePath, option, firmwareVersion, controllerType, installedOptions, dependencyFileInfoBuilder, dependencyFileInformationMatcher)
        {
            // Copies the given elements, so later changes to the source sequence do not affect the
            // cache. Loading from the zip is then skipped.
            this.fileElementsCache = fileElements.ToList();
        }

        /// <inheritdoc/>
        public override string GetExecutionDirectory(OptionPackage.ExternalTools.ExternalToolMetaData externalTool)
        {
            // This cache only reads the entry list from the archive and never extracts files, so
            // no execution directory exists.
            throw new InvalidOperationException("KopFile has not been extracted");
        }

        /// <summary>
        /// Gets the file elements for the KOP file.
        /// </summary>
        /// <returns>all file element infos within the KOP file.</returns>
        public override IEnumerable<FileElementInfo> GetFileElements()
        {
            // Lazy load on first access. After that the same list instance is returned, and
            // callers can see changes made to it.
            if (this.fileElementsCache == null)
            {
                this.FetchFileElementsFromZip();
            }

            return this.fileElementsCache;
        }

        /// <summary>
        /// Gets the files which are contained in the given folder. Mapped by their relative path.
        /// Versioned and common files are returned without the version path and optional the common package folder.
        /// Versioned and common files will only be present if the matching version is present.
        /// Common files without versioned files are also returned.
        /// </summary>
        /// <param name="folderName">Name of the folder.</param>
        /// <returns>
        /// A dictionary of file elements by path.
        /// </returns>
        public override Dictionary<string, FileElementInfo> GetFilesContainingInFolderByRelativePath(string folderName)
        {
            // Entries without an extension are dropped, which excludes plain directory entries.
            // The folder prefix match ignores case and does not check for a separator, so "Files"
            // also matches "FilesExtra".
            var containerFiles = this.GetFileElements().ToList().Where(f => Path.HasExtension(f.SourceFilePath) && f.SourceFilePath.StartsWith(folderName, StringComparison.OrdinalIgnoreCase)).ToList();
            // Archive entry names have no root directory, so the root is an empty string and the
            // folder name alone is the prefix cut from target paths.
            return this.GetVersionedAndCommonFilesByRelativePath(containerFiles, folderName, string.Empty);
        }

        /// <inheritdoc cref="KopFileCacheBase.GetRelativeSourcePath" />
        public override string GetRelativeSourcePath(FileElementInfo file)
        {
            // Lower-cased and stripped of leading backslashes, so the result works as a
            // case-insensitive key, for example "\Files\A.src" becomes "files\a.src".
            return file.SourceFilePath.TrimStart('\\').ToLowerInvariant();
        }

        /// <summary>
        /// Gets the file elements for the KOP file from the Zip class.
        /// </summary>
        /// <exception cref="System.IO.FileNotFoundException">If KOP file could not be found</exception>
        internal void FetchFileElementsFromZip()
        {
            // Makes repeated calls no-ops once the cache is filled, including the case where the
            // elements were supplied by the constructor.
            if (this.fileElementsCache != null)
            {
                return;
            }

            // Checked first so a missing package raises an installer error that carries the path.
            if (!File.Exists(this.KopFilePath))
            {
                throw InstallerExceptionCreator.CreateInstallerException(ErrorCode.OptionPackageFileMissing, this.KopFilePath);
            }

            var fileElementInfos = new List<FileElementInfo>();
            // Entries are added in archive order. Each gets an index equal to its position, and
            // all are tagged with this cache's option and the "Copy" action.
            using (var zipFile = new ZipFile(this.KopFilePath))
            {
                foreach (ZipEntry zipEntry in zipFile)
                {
                    this.AddFileElementInfo(fileElementInfos, zipEntry.FileName, this.Option);
                }
            }

            // Assigned only after the whole archive has been read. If reading fails the cache
            // stays null and the next call tries again.
            this.fileElementsCache = fileElementInfos;
        }

        /// <summary>
        /// Releases all resources that are created by the file cache.
        /// </summary>
        /// <param name="dispose">Indicates if the cache should dispose the file cache.</param>
        protected override void Dispose(bool dispose)
        {
        }
    }
}
