using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.DeploymentPackage.Installer.Implementation
{
    using System.IO;

    using Atoms.Device;

    using AtomsServices.OptionHandling.DependencyNode.Interfaces;

    using Contracts.DeviceInfo;

    using CoreUtil.ExtensionMethods;
    using CoreUtil.IO.Compression.Zip;

    using JetBrains.Annotations;

    using OptionPackage.ExternalTools;

    /// <summary>
    /// The extracted KOP file cache.
    /// </summary>
    public class ExtractedKopFileCache : KopFileCacheBase
    {
        #region Fields

        /// <summary>
        /// Dispose flag.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// The file elements for cache.
        /// </summary>
        private List<FileElementInfo> fileElementsCache;

        #endregion

        #region Constructors

        public ExtractedKopFileCache(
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

        internal ExtractedKopFileCache(
            string optionPackagePath,
            IOptionDescription option,
            Version firmwareVersion,
            ControllerType controllerType,
            IEnumerable<FileElementInfo> fileElements,
            string extractedKopFileDirectory,
            ICollection<IOptionDescription> installedOptions,
            IDependencyFileInfoBuilder dependencyFileInfoBuilder,
            IDependencyFileInformationMatcher dependencyFileInformationMatcher)
            : this(optionPackagePath, option, firmwareVersion, controllerType, installedOptions, dependencyFileInfoBuilder, dependencyFileInformationMatcher)
        {
            this.fileElementsCache = fileElements.ToList();
            this.ExtractedKopFileDirectory = extractedKopFileDirectory;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the path to extracted kop file
        /// </summary>
        internal string ExtractedKopFileDirectory { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the kop is already extracted. (read-only)
        /// </summary>
        internal bool IsExtracted
        {
            get
            {
                // A non-null cache marks extraction as done; the internal constructor sets the
                // cache, so such an instance never extracts.
                return this.fileElementsCache != null;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <inheritdoc />
        public override string GetExecutionDirectory(ExternalToolMetaData externalTool)
        {
            // Lazy initialization
            if (this.IsExtracted == false)
            {
                // Extraction runs on first use, so the archive is unpacked only when a tool
                // directory or the file list is actually needed.
                Extract();
            }

            // The result is ExtractedKopFileDirectory\ExternalTools\Controller\<tool name>.
            return new[] { 
                    this.ExtractedKopFileDirectory,
                    "ExternalTools", 
                    "Controller",
                    externalTool.Name
                }.PathCombine();
        }

        /// <summary>
        /// Gets the all extracted file elements. (read-only)
        /// </summary>
        public override IEnumerable<FileElementInfo> GetFileElements()
        {
            if (this.IsExtracted == false)
            {
                Extract();
            }

            return this.fileElementsCache;
        }

        /// <summary>
        /// Creates a dictionary with the <see cref="FileElementInfo"/> of files that resides in
        /// the specified folder name.
        /// </summary>
        /// <param name="folderName">
        /// Relative path that points to a directory in the device. The path is relative to the directory of the KOP.
        /// </param>
        /// <returns>
        /// A dictionary with the <see cref="FileElementInfo"/> of the files in the specified folder.
        /// </returns>
        public override Dictionary<string, FileElementInfo> GetFilesContainingInFolderByRelativePath(string folderName)
        {
            var allFileElements = this.GetFileElements().ToList();

            var folderPath = Path.Combine(this.ExtractedKopFileDirectory, folderName);
            // Matching is by prefix without a trailing separator, so folder "abc" also matches
            // files under a sibling folder such as "abcd".
            List<FileElementInfo> filesInFolder = allFileElements.Where(f => f.SourceFilePath.StartsWith(folderPath, StringComparison.OrdinalIgnoreCase))
                .ToList();

            return GetVersionedAndCommonFilesByRelativePath(filesInFolder, folderName, this.ExtractedKopFileDirectory);
        }

        /// <summary>
        /// Gets the relative source path of a file element in the kop
        /// </summary>
        /// <param name="file">
        /// The file for searching the relative path
        /// </param>
        /// <returns>
        /// the relative source path of the file element in the kop
        /// </returns>
        public override string GetRelativeSourcePath(FileElementInfo file)
        {
            // Every occurrence of the extraction directory is removed, not only the leading one,
            // and the result is lower case, for example "...\KOP_x\Data\A.txt" becomes
            // "data\a.txt".
            return file.SourceFilePath.Replace(this.ExtractedKopFileDirectory, string.Empty).TrimStart('\\').ToLowerInvariant();
        }

        /// <summary>
        /// Extracts this instance.
        /// </summary>
        internal void Extract()
        {
            // Only extract one time - return if already open.
            if (this.fileElementsCache != null)
            {
                return;
            }

            // Check file exist
            if (!File.Exists(this.KopFilePath))
            {
                // A missing archive fails before any temporary folder is created.
                throw InstallerExceptionCreator.CreateInstallerException(ErrorCode.OptionPackageFileMissing, this.KopFilePath);
            }

            // Extract Option package
            this.ExtractedKopFileDirectory = OptionPackage.TempPathHelper.GetNewTempFolderPath("KOP_");
            PackageInstallationLogger.WriteInfo(
                "Extract option {0} (V{1}) into directory {2}.", 
                3,
                this.Option.Identifier, 
                this.Option.MinVersion, 
                this.ExtractedKopFileDirectory);

            this.ExtractKopInto(this.ExtractedKopFileDirectory);

            // Cache file elements
            this.fileElementsCache = this.CreatePackageElementInfoCache(this.ExtractedKopFileDirectory);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Dispose temporary path.
        /// </summary>
        /// <param name="disposing">
        ///     if set to <c>true</c> than disposing.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                try
                {
                    // Nothing is deleted when no extraction took place, because the directory is
                    // then null or empty.
                    if (!string.IsNullOrEmpty(this.ExtractedKopFileDirectory) && Directory.Exists(this.ExtractedKopFileDirectory))
                    {
                        PackageInstallationLogger.WriteInfo(
                            "Dispose KOP option {0} (V{1}) by deleting directory {2}.", 
                            3,
                            this.Option.Identifier, 
                            this.Option.MinVersion, 
                            this.ExtractedKopFileDirectory);
                        DeleteRecursiveFolderWithReadonlyFiles(new DirectoryInfo(this.ExtractedKopFileDirectory));
                    }
                }
                catch (Exception ex)
                {
                    // Deletion errors are logged and swallowed so disposal never throws; the
                    // folder may then be left on disk.
                    PackageInstallationLogger.WriteError("Failed to delete directory {0}. {1}", 3, this.ExtractedKopFileDirectory, ex);
                }
            }

            // The flag is set even when disposing is false or deletion failed, so later Dispose
            // calls do nothing.
            this.disposed = true;
        }

        /// <summary>
        /// Creates the package element info cache.
        /// </summary>
        /// <param name="extractedKopFileDirectory">The extracted KOP file directory.</param>
        /// <returns>List of cached <see cref="FileElementInfo"/> objects.</returns>
        private List<FileElementInfo> CreatePackageElementInfoCache(string extractedKopFileDirectory)
        {
            var fileList = new List<FileElementInfo>();
            var files = Directory.GetFiles(extractedKopFileDirectory, "*", SearchOption.AllDirectories).ToList();
            foreach (var file in files)
            {
                this.AddFileElementInfo(fileList, file, this.Option);
            }

            // The archive file itself is added after the extracted files, so the list always holds
            // one entry more than the extracted file count.
            this.AddFileElementInfo(fileList, this.KopFilePath, this.Option);
            return fileList;
        }

        /// <summary>
        /// Delete recursive folder with read only files.
        /// </summary>
        /// <param name="dirInfo">
        /// The directory path.
        /// </param>
        private void DeleteRecursiveFolderWithReadonlyFiles(DirectoryInfo dirInfo)
        {
            var directories = dirInfo.GetDirectories();
            foreach (var directory in directories)
            {
                this.DeleteRecursiveFolderWithReadonlyFiles(directory);
            }

            var files = dirInfo.GetFiles();
            foreach (var file in files)
            {
                // Read-only files cannot be deleted, so attributes are reset before each delete.
                file.Attributes = FileAttributes.Normal;
                file.Delete();
            }

            // Files and subfolders are removed first because Delete without recursion fails on a
            // non-empty directory.
            dirInfo.Delete();
        }

        /// <summary>
        /// Extracts the option package file into targeted temp directory.
        /// </summary>
        /// <param name="tempPath">tempPath of target location for extraction</param>
        private void ExtractKopInto(string tempPath)
        {
            Directory.CreateDirectory(tempPath);

            using (var kopZip = new ZipFile(this.KopFilePath))
            {
                // Entry names are copied into an array first so the loop does not walk the
                // archive's own collection while entries are extracted.
                var files = new string[kopZip.EntryFileNames.Count];
                kopZip.EntryFileNames.CopyTo(files, 0);

                foreach (string element in files.Where(element => kopZip[element] != null))
                {
                    // Existing files in the target are overwritten, so an entry that appears twice
                    // ends up as the last version extracted.
                    kopZip[element].Extract(tempPath, ExtractExistingFileAction.OverwriteSilently);
                }
            }
        }

        #endregion
    }
}
