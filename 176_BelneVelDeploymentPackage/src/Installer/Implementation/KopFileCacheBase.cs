#pragma warning disable E1042 // ReturnEnumerables

namespace BelneVel.DeploymentPackage.Installer.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using AtomsServices.OptionHandling.DependencyNode.Data;
    using AtomsServices.OptionHandling.DependencyNode.Interfaces;
    using CoreUtil.ExtensionMethods;
    using JetBrains.Annotations;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.Contracts.DeviceInfo;
    using BelneVel.DeploymentPackage.OptionPackage.ExternalTools;
    using BelneVel.DeploymentPackage.Installer.Helper;

    /// <summary>
    /// Base class for a file cache that can access the files of a KOP.
    /// </summary>
    public abstract class KopFileCacheBase : IKopFileCache
    {
        private readonly ICollection<IOptionDescription> installedOptions;
        private readonly IDependencyFileInfoBuilder dependencyFileInfoBuilder;
        private readonly IDependencyFileInformationMatcher dependencyFileInformationMatcher;
        private readonly ControllerType controllerType;
        private readonly Version firmwareVersion;

        /// <summary>
        /// Initializes a new instance of the <see cref="KopFileCacheBase"/> class.
        /// </summary>
        /// <param name="kopFilePath">The kop file path.</param>
        /// <param name="option">The option.</param>
        /// <param name="installedOptions">The installed options.</param>
        /// <param name="firmwareVersion">The firmware version.</param>
        /// <param name="controllerType">The controller type.</param>
        /// <param name="dependencyFileInfoBuilder">The dependency file info builder to use.</param>
        /// <param name="dependencyFileInformationMatcher">The dependency file information matcher to use.</param>
        /// <exception cref="System.ArgumentNullException">option</exception>
        protected KopFileCacheBase(
            [CanBeNull] string kopFilePath,
            [NotNull] IOptionDescription option,
            [NotNull] ICollection<IOptionDescription> installedOptions,
            [NotNull] Version firmwareVersion,
            ControllerType controllerType,
            [NotNull] IDependencyFileInfoBuilder dependencyFileInfoBuilder,
            [NotNull] IDependencyFileInformationMatcher dependencyFileInformationMatcher)
        {
            // Argument checks run before any field is assigned, so a failed construction leaves
            // nothing half set. kopFilePath may be null.
            if (option == null)
            {
                throw new ArgumentNullException("option");
            }

            if (installedOptions == null)
            {
                throw new ArgumentNullException("installedOptions");
            }

            if (firmwareVersion == null)
            {
                throw new ArgumentNullException("firmwareVersion");
            }

            if (dependencyFileInfoBuilder == null)
            {
                throw new ArgumentNullException("dependencyFileInfoBuilder");
            }

            if (dependencyFileInformationMatcher == null)
            {
                throw new ArgumentNullException("dependencyFileInformationMatcher");
            }

            this.KopFilePath = kopFilePath;
            this.Option = option;
            this.installedOptions = installedOptions;
            this.firmwareVersion = firmwareVersion;
            this.controllerType = controllerType;
            this.dependencyFileInfoBuilder = dependencyFileInfoBuilder;
            this.dependencyFileInformationMatcher = dependencyFileInformationMatcher;
        }

        /// <summary>
        /// Gets the path to the KOP file.
        /// </summary>
        public string KopFilePath { get; private set; }

        /// <summary>
        /// Gets the option.
        /// </summary>
        protected IOptionDescription Option { get; private set; }

        /// <inheritdoc/>
        public virtual void Dispose()
        {
            // Standard dispose pattern. Derived classes release resources in Dispose(bool), and
            // the finalizer is suppressed after an explicit dispose.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc/>
        public abstract string GetExecutionDirectory(ExternalToolMetaData externalTool);

        /// <inheritdoc/>
        public abstract IEnumerable<FileElementInfo> GetFileElements();

        /// <inheritdoc/>
        public IEnumerable<FileElementInfo> GetFilesContainingInFolder(string folderName)
        {
            // Only the values are returned, so the relative-path keys built by the matcher are
            // dropped here. Each best-matching file appears once.
            return this.GetFilesContainingInFolderByRelativePath(folderName).Values;
        }

        /// <inheritdoc/>
        public IEnumerable<FileElementInfo> GetKopFiles()
        {
            // Keeps only entries ending in ".kop". A nested package whose container name contains
            // this option's identifier is kept only if its source path equals KopFilePath, so this
            // package does not list itself among other packages of the same option. Packages from
            // other containers always pass.
            return this.GetFileElements()
                .Where(file => FileElementInfoFiltering.IsFileMatchingAnyExtension(file, new Wildcard("*.kop")))
                .Where(file => !file.FileContainerName.Contains(this.Option.Identifier) || 
                    (file.FileContainerName.Contains(this.Option.Identifier) && file.SourceFilePath.Equals(this.KopFilePath)));
        }

        /// <inheritdoc/>
        public abstract Dictionary<string, FileElementInfo> GetFilesContainingInFolderByRelativePath(string folderName);

        /// <inheritdoc/>
        public abstract string GetRelativeSourcePath(FileElementInfo file);

        /// <summary>
        /// Adds a new file element info to the cache.
        /// </summary>
        /// <param name="cache">The cache.</param>
        /// <param name="sourceFilePath">The source file path.</param>
        /// <param name="optionToInstall">The option to install.</param>
        protected void AddFileElementInfo(
            ICollection<FileElementInfo> cache, 
            string sourceFilePath,
            IOptionDescription optionToInstall)
        {
            // The element index is the cache count before the add. It stays equal to the position
            // in the list only while this cache is filled only through this method, starting
            // empty. GetFile later looks files up by this index.
            cache.Add(new FileElementInfo(
                new ExternalFileManifest { Action = "Copy" },
                optionToInstall.Identifier,
                optionToInstall.DisplayName,
                cache.Count,
                sourceFilePath));
        }

        /// <inheritdoc/>
        protected abstract void Dispose(bool disposing);

        /// <summary>
        /// Gets the versioned and common files. Together with their relative targetpath (relative to the given rootFolderName).
        /// Dependencies are resolved so that we return a list of targetpaths with the best matching dependency.
        /// </summary>
        /// <param name="fileList">The file list.</param>
        /// <param name="rootFolderName">The root folder name.</param>
        /// <param name="rootDirectory">The root directory.</param>
        /// <returns>
        /// A dictionary with all files from the filelist relative targetpath (relative to the given rootFolderName) as key.
        /// </returns>
        protected Dictionary<string, FileElementInfo> GetVersionedAndCommonFilesByRelativePath([NotNull] IList<FileElementInfo> fileList, [NotNull] string rootFolderName, string rootDirectory)
        {
            var fileElementsByRelativePath = new Dictionary<string, FileElementInfo>();

            // we need not just the folder name but the path
            var trimmedFolderName = rootDirectory.PathCombine(rootFolderName);
            // Each file element is its own reference object, paired with its source path. The
            // result is materialised once so the matcher enumerates it a single time.
            var allDependencyFileInfoContainers =
                this.dependencyFileInfoBuilder.BuildDependencyFileInfoContainersFromReferenceObjectsAndFilePaths(fileList, fileList.Select(x => x.SourceFilePath)).ToList();

            // The firmware version is passed as a string, and the installed options are passed
            // along. The matcher's choice of file version depends on the controller state captured
            // when this cache was built.
            var bestMatchingDependencyContainers = this.dependencyFileInformationMatcher.GetBestMatchDependencyFileInformations(allDependencyFileInfoContainers, this.firmwareVersion.ToString(), this.controllerType, this.installedOptions);
            foreach (var bestDependency in bestMatchingDependencyContainers)
            {
                // Cuts the root prefix off the target path by length alone and does not check that
                // the path really starts with it. With root "Files" and target "Files\a.src" the
                // result is "\a.src".
                var bestMatchingFileName = bestDependency.DependencyFileInfo.TargetFilePath.Substring(trimmedFolderName.Length);
                // Normalises keys so they always begin with a backslash, whether or not the
                // combined root ended with a separator.
                if (!bestMatchingFileName.StartsWith(@"\"))
                {
                    bestMatchingFileName = bestMatchingFileName.Insert(0, @"\");
                }

                // Indexer assignment rather than Add, so when two best matches map to the same
                // relative path the later one wins without throwing.
                fileElementsByRelativePath[bestMatchingFileName] = bestDependency.ReferenceClass;
            }

            return fileElementsByRelativePath;
        }
    }
}
