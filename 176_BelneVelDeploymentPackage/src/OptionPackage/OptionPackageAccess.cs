using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.Enums;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.OptionPackage;
using BelneVel.Common.Configuration;
using BelneVel.DeploymentPackage.OptionPackage.CatalogAccess;
using BelneVel.DeploymentPackage.OptionPackage.Helper;
using BelneVel.CoreUtil.Logging;
using BelneVel.AtomsServices.Commands;
using Syritia.ObjectStore;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    ///     Provides access to the option data files.
    /// </summary>
    public abstract class OptionPackageAccess : IOptionPackageAccess
    {
        /// <summary>
        ///     The option package extension
        /// </summary>
        public const string KopExtension = ".kop";

        /// <summary>
        ///     Name of the option package directory.
        /// </summary>
        public const string OptionPackageDirectoryName = "OptionPackages";

        /// <summary>
        ///     The xml root of oip files in the KOP.
        /// </summary>
        private const string OldRoot = "KRCSetup/";

        /// <summary>
        /// The file names to extract from the option zip-file during installation.
        /// </summary>
        private const string MetadataFileName = "MetaData.xml";

        /// <summary>
        ///     Comparer for option data
        /// </summary>
        private static OptionDataComparer comparer;

        /// <summary>
        ///     Instance for the Singleton
        /// </summary>
        private static IOptionPackageAccess instance;

        /// <summary>
        ///     Gets the full path to the directory where the option packages will be installed.
        /// </summary>
        /// <value>The installation directory.</value>
        public abstract string InstallationDirectory { get; }

        /// <summary>
        ///     Gets File path to option package directory
        /// </summary>
        public abstract string OptionPackageDirectory { get; }

        /// <summary>
        /// Gets the singleton access.
        /// </summary>
        /// <value>The instance.</value>
        /// <seealso cref="IOptionPackageAccess" />
        public static IOptionPackageAccess Instance
        {
            get
            {
                // The instance is created lazily without locking, so concurrent first calls could
                // each create an instance. SetInstance replaces it.
                if (instance == null)
                {
                    instance = CreateInstance(TheApplication.IsWorkVisualApplication
                        ? WorkVisualOptionPackageAccess.GetApplicationDataDir()
                        : @"C:\LandaliaOptionPackages");
                }

                return instance;
            }
        }

        /// <summary>
        ///     Adds the option packages in the Option packages directory.
        /// </summary>
        /// <param name="option">Option to add</param>
        /// <param name="kopSourcePath">The source path for the .kop file</param>
        public abstract void Add(OptionData option, string kopSourcePath);

        /// <summary>
        ///     Gets the installed option data.
        /// </summary>
        /// <returns>List off all installed options.</returns>
        /// <seealso cref="IOptionPackageAccess.GetInstalledOptionData()" />
        public abstract IEnumerable<OptionData> GetInstalledOptionData();

        /// <summary>
        ///     Gets the installed integrated options.
        /// </summary>
        /// <returns>List off all installed integrated options.</returns>
        /// <seealso cref="IOptionPackageAccess.GetInstalledIntegratedOptions()" />
        public abstract IEnumerable<OptionData> GetInstalledIntegratedOptions();

        /// <summary>
        /// Gets the options to delete from project during project activation.
        /// </summary>
        /// <returns>A collection of option data.</returns>
        public abstract IEnumerable<OptionData> GetOptionsToDeleteFromProjectDuringProjectActivation();

        /// <summary>
        /// Gets the options to add into project during project activation.
        /// </summary>
        /// <returns>A collection of option data.</returns>
        public abstract IEnumerable<OptionData> GetOptionsToAddIntoProjectDuringProjectActivation();

        /// <summary>
        /// Gets the options on controller.
        /// </summary>
        /// <param name="preparedOptionsForInstallation">The prepared options for installation.</param>
        /// <returns>Option from controller installation history.</returns>
        public abstract IEnumerable<IOptionDescription> GetOptionsWithHistoryOnController(
            IEnumerable<IOptionDescription> preparedOptionsForInstallation);

        /// <summary>
        ///     Gets the option user directory.<code>null</code> otherwise.
        /// </summary>
        /// <param name="option">Data for option</param>
        /// <returns>The full path of the user accessible directory. Otherwise <code>null.</code></returns>
        public abstract string GetUserAccessibleDirectory(OptionData option);

        /// <summary>
        ///     Option user directory has installed content
        /// </summary>
        /// <param name="option"></param>
        /// <returns>If has installed true else false</returns>
        public abstract bool HasInstalledUserAccessibleDirs(OptionData option);

        /// <summary>
        ///     Removes the option packages name of Option package directory.
        /// </summary>
        /// <param name="option">Option to remove</param>
        public abstract void Remove(OptionData option);

        /// <summary>
        /// Gets the installation path of a option part, defined by a given option data.
        /// </summary>
        /// <param name="option">The option data.</param>
        /// <param name="part">The requested part of option.</param>
        /// <returns>Path to option folder.</returns>
        public abstract string GetOptionPartInstallationPath(OptionData option, OptionPart part);

        /// <summary>
        ///     Gets the options that are project dependent.
        /// </summary>
        /// <param name="optionToRemove">The option to remove.</param>
        /// <param name="uninstallationQueue">A collection of option data.</param>
        /// <returns>Collection of OptionData</returns>
        public abstract IEnumerable<OptionData> GetActiveProjectDependentOptions(IOptionDescription optionToRemove,
            ICollection<OptionData> uninstallationQueue);

        /// <summary>
        ///     Creates the installed option catalog access.
        /// </summary>
        /// <param name="installedOptions">Collection of option data.</param>
        /// <param name="objectStoreManager">The object store manager.</param>
        /// <returns>The access object</returns>
        public abstract IOptionCatalogAccess CreateInstalledOptionCatalogAccess(
            IEnumerable<OptionData> installedOptions, IObjectStoreManager objectStoreManager);

        /// <summary>
        ///     Creates the controller repository option catalog access.
        /// </summary>
        /// <param name="objectStoreManager">The object store manager.</param>
        /// <returns>The access object</returns>
        public abstract IOptionCatalogAccess CreateControllerRepositoryOptionCatalogAccess(
            IObjectStoreManager objectStoreManager);

        /// <summary>
        ///     Gets the use options history.
        /// </summary>
        /// <returns>The converted use options history</returns>
        public abstract HistoryRestoreType GetUseOptionsHistory();

        /// <summary>
        ///     Gets the file manipulation histories xml.
        /// </summary>
        /// <param name="optionData">The option data.</param>
        /// <returns>
        ///     The xml string of the file manipulation histories or <c>null</c> if not.
        /// </returns>
        public abstract string GetOptionFileManipulationHistoriesXml([NotNull] OptionData optionData);

        /// <summary>
        ///     Gets the comparer for option data.
        /// </summary>
        internal static OptionDataComparer Comparer
        {
            // This is also lazy and unlocked. A duplicate comparer would have no effect on the
            // result.
            get { return comparer ?? (comparer = new OptionDataComparer()); }
        }

        /// <summary>
        ///     Creates a new instance of OptionPackageAccess
        /// </summary>
        /// <param name="optionPackageDirectory">Path to directory which contains extracted option packages</param>
        /// <returns>A new instance of OptionPackageAccess</returns>
        public static OptionPackageAccess CreateInstance(string optionPackageDirectory)
        {
            if (!TheApplication.IsWorkVisualApplication)
            {
                return new ControllerOptionPackageAccess(optionPackageDirectory,
                    new RegistrySetupOptionMarker());
            }

            return new WorkVisualOptionPackageAccess(optionPackageDirectory);
        }

        /// <summary>
        ///     Gets the version folder name in pattern V_[Major]_[Minor]_[Build]_[Revision] of the given version.
        /// </summary>
        /// <param name="version">The version to convert to a folder name.</param>
        /// <returns>The folder name.</returns>
        public static string GetVersionFolderName([NotNull] Version version)
        {
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }

            return "V_" + version.ToString().Replace('.', '_');
        }

        /// <summary>
        /// Extracts the compressed catalog file.
        /// </summary>
        /// <param name="kopPath">The path to the option package.</param>
        /// <param name="targetPath">The target path.</param>
        /// <param name="targetCatalogFileNameWithoutExtension">The target catalog file name without extension.</param>
        /// <returns>
        /// The path to the extracted file.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// kopPath
        /// or
        /// targetPath
        /// or
        /// targetCatalogFileNameWithoutExtension
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// Value cannot be empty.;kopPath
        /// or
        /// Value cannot be empty.;targetPath
        /// or
        /// Value cannot be empty.;targetCatalogFileNameWithoutExtension
        /// </exception>
        public static string ExtractCompressedCatalogFile([NotNull] string kopPath, [NotNull] string targetPath,
            string targetCatalogFileNameWithoutExtension)
        {
            if (kopPath == null)
            {
                throw new ArgumentNullException("kopPath");
            }

            if (string.IsNullOrEmpty(kopPath))
            {
                throw new ArgumentException("Value cannot be empty.", "kopPath");
            }

            if (targetPath == null)
            {
                throw new ArgumentNullException("targetPath");
            }

            if (string.IsNullOrEmpty(targetPath))
            {
                throw new ArgumentException("Value cannot be empty.", "targetPath");
            }

            if (targetCatalogFileNameWithoutExtension == null)
            {
                throw new ArgumentNullException("targetCatalogFileNameWithoutExtension");
            }

            if (string.IsNullOrEmpty(targetCatalogFileNameWithoutExtension))
            {
                throw new ArgumentException("Value cannot be empty.", "targetCatalogFileNameWithoutExtension");
            }

            // The catalog is first extracted under its fixed archive name, then copied to
            // "<name>.acz" and the temporary file is deleted. When the target name is "Catalog"
            // itself, the copy lands on its own source and the delete then removes it.
            string extractedFilePath = ExtractFile(kopPath, "Catalog.acz", targetPath, false);

            // For simple option package and extract Catalog.acz
            // Controller could not find object model because acz file name is not matched

            // Because we like to rename extracted catalog file name to Option identifier
            // Newly created file to path
            string newCatalogFilePath = Path.Combine(targetPath,
                string.Format("{0}.acz", targetCatalogFileNameWithoutExtension));

            // copy Catalog.acz to Option_Identifier.acz
            File.Copy(extractedFilePath, newCatalogFilePath, true);

            // delete extracted Catalog.acz
            FileExtended.DeleteIfExisting(extractedFilePath);

            return newCatalogFilePath;
        }

        /// <summary>
        /// Extracts the icon.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <returns></returns>
        public virtual string ExtractIcon(LandaliaOptionPackage package)
        {
            return ExtractFile(package.Path, "Icon.png", true);
        }

        /// <summary>
        ///     Extracts the setup.
        /// </summary>
        /// <param name="destinationPath">The destination path.</param>
        /// <param name="kopPath">The kop path.</param>
        /// <param name="optionData">The option data.</param>
        /// <exception cref="System.ArgumentNullException">optionData</exception>
        public virtual void ExtractSetup(string destinationPath, string kopPath, OptionData optionData)
        {
            if (optionData == null)
            {
                throw new ArgumentNullException("optionData");
            }

            // Delete old directory if option is integrated
            if (optionData.InstalledIntegrated)
            {
                DirectoryExtended.DeleteFailSafe(GetOptionInstallationPath(optionData), true);
            }

            ExtractSetup(optionData, kopPath, destinationPath);
        }

        /// <summary>
        /// Extracts the setup.
        /// </summary>
        /// <param name="optionData">The option data.</param>
        /// <param name="optionPackagePath">The option zip path.</param>
        /// <param name="destinationPath">The destination path.</param>
        public virtual void ExtractSetup(OptionData optionData, string optionPackagePath, string destinationPath)
        {
            if (optionData == null)
            {
                throw new ArgumentNullException("optionData");
            }

            using (ZipFile zipFile = new ZipFile(optionPackagePath))
            {
                // The entry names are copied into an array first, because ExtractFile renames each
                // entry while the loop is running.
                string[] entryFileNames = new string[zipFile.EntryFileNames.Count];
                zipFile.EntryFileNames.CopyTo(entryFileNames, 0);

                foreach (string fileName in entryFileNames)
                {
                    ZipEntry entry = zipFile[fileName];

                    // extract only the contents of the setup directory
                    if (ExtractFilesFromDirectory.Any(
                        root => fileName.StartsWith(root, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        string destFileName = entry.FileName;
                        // Entries under the old root are stored without that root folder. Entries
                        // under the other allowed roots keep their root folder.
                        if (fileName.StartsWith(OldRoot, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // trim the root directory from the file name
                            destFileName = entry.FileName.Substring(OldRoot.Length);
                        }

                        // skip entries that would resolve outside of the destination directory
                        if (!IsInsideDirectory(destinationPath, Path.Combine(optionData.Name, destFileName)))
                        {
                            continue;
                        }

                        ExtractFile(optionData, destinationPath, entry, destFileName);
                    }
                }
            }
        }

        /// <summary>
        ///     Gets the option packages for packages in OptionPackages directory and installed option packages.
        /// </summary>
        /// <returns>List of all option data from package and from configuration data.</returns>
        public IList<FullOptionData> GetAllOptions()
        {
            // Both lists are sorted with the same comparer, which MergeOptionList requires in
            // order to pair entries.
            IOrderedEnumerable<OptionData> preparedOptionFiles =
                GetOptionPackages(RepositoryLocation.WorkVisualDownloadDirectory)
                    .Select(k => k.OptionData).OrderBy(o => o, Comparer);

            IOrderedEnumerable<OptionData> installedOptionData = GetInstalledOptionData().OrderBy(o => o, Comparer);

            return MergeOptionList(preparedOptionFiles, installedOptionData);
        }

        /// <summary>
        ///     Gets the full path of option package installation directory for given option.
        /// </summary>
        /// <returns>Full path of option package directory.</returns>
        /// <param name="option"></param>
        /// <exception cref="System.ArgumentNullException">option</exception>
        public virtual string GetOptionInstallationPath(OptionData option)
        {
            if (option == null)
            {
                throw new ArgumentNullException("option");
            }

            if (option.InstalledIntegrated)
            {
                return GetIntegratedOptionInstallationPath(option.Name);
            }

            return GetOptionInstallationPath(option.Name);
        }

        /// <summary>
        ///     Retrieves the installation path of a given IOptionDescription
        /// </summary>
        /// <param name="option">The IOptionDescription whose installation path is needed.</param>
        /// <returns>Path to the installation path of the given IOptionDescription</returns>
        /// <exception cref="System.ArgumentNullException">
        ///     option
        /// </exception>
        public string GetOptionInstallationPath(IOptionDescription option)
        {
            if (option == null)
            {
                throw new ArgumentNullException("option");
            }

            // Both triggered and integrated options install into the tech package directory. All
            // other types install into InstallationDirectory.
            if (OptionPropertiesRoot.GetOptionInstallationType(option) == OptionInstallationType.Triggered ||
                OptionPropertiesRoot.GetOptionInstallationType(option) == OptionInstallationType.Integrated)
            {
                return GetIntegratedOptionInstallationPath(option.Identifier);
            }

            return GetOptionInstallationPath(option.Identifier);
        }

        /// <summary>
        ///     Gets the option package.
        /// </summary>
        /// <param name="option">Data for option</param>
        /// <returns>The option package</returns>
        public virtual LandaliaOptionPackage GetOptionPackage(OptionData option)
        {
            FileInfo optionPackagePath = new FileInfo(GetOptionPackagePath(option));

            if (!optionPackagePath.Exists)
            {
                return null;
            }

            return GetOptionPackage(optionPackagePath.FullName);
        }

        /// <summary>
        ///     Gets an option package by its file path
        /// </summary>
        /// <param name="kopFilePath">The path to the option package file.</param>
        /// <returns>The option data</returns>
        public LandaliaOptionPackage GetOptionPackage(string kopFilePath)
        {
            return GetOptionPackage(kopFilePath, false);
        }

        /// <summary>
        ///     Gets an option package by its file path.
        /// </summary>
        /// <param name="kopFilePath">The path to the option package file.</param>
        /// <param name="persistMetadata">
        ///     if set to <c>true</c> metadata of option will be persisted
        ///     in the OptionPackages folder, otherwise not.
        /// </param>
        /// <returns>The option package</returns>
        public virtual LandaliaOptionPackage GetOptionPackage(string kopFilePath, bool persistMetadata)
        {
            if (persistMetadata)
            {
                // The metadata is written next to the package file before the archive is read, and
                // any existing file is overwritten.
                ExtractMetaData(kopFilePath);
            }

            OptionData optionData = null;
            using (ZipFile zipFile = new ZipFile(kopFilePath))
            {
                // try extract metadata from zip file
                ZipEntry xml = zipFile.Entries.FirstOrDefault(
                    x => string.Equals(x.FileName, MetadataFileName, StringComparison.InvariantCultureIgnoreCase));
                if (xml != null)
                {
                    optionData = DataContractSerializerHelper.DeserializeFromStream<OptionData>(xml.OpenReader(),
                        true);
                }
            }

            // A package without a MetaData.xml entry, or one whose metadata deserializes to null,
            // is rejected with an exception.
            if (optionData == null)
            {
                throw new InvalidOperationException("Could not read metadata for option package from file.");
            }

            List<string> catalogFiles = new List<string>();
            string target = DirectoryExtended.GetDirectoryName(kopFilePath);
            if (Directory.Exists(target))
            {
                // try get catalog packages
                catalogFiles.AddRange(Directory.GetFiles(target, "*.afc"));
            }

            return new LandaliaOptionPackage(optionData)
            {
                Path = kopFilePath,
                CatalogPaths = catalogFiles
            };
        }

        /// <summary>
        ///     Gets the full path of option package for given option.
        /// </summary>
        /// <param name="option">Data for option</param>
        /// <returns>Full path of option package.</returns>
        public virtual string GetOptionPackagePath(OptionData option)
        {
            return GetOptionPackagePath(option, false);
        }

        /// <summary>
        /// Gets the full path of option package for given option.
        /// </summary>
        /// <param name="option">Data for option.</param>
        /// <param name="versionControlled">if set to <c>true</c> option package consider version.</param>
        /// <returns>Full path of option package.</returns>
        public virtual string GetOptionPackagePath([NotNull] OptionData option, bool versionControlled)
        {
            if (option == null)
            {
                throw new ArgumentNullException("option");
            }

            string optionDir = Path.Combine(OptionPackageDirectory, option.Name);

            if (versionControlled)
            {
                optionDir = Path.Combine(optionDir, GetVersionFolderName(option.Version.ToSystemVersion()));
            }

            string fileName = option.Name + KopExtension;
            optionDir = Path.Combine(optionDir, fileName);
            return optionDir;
        }

        /// <summary>
        ///     Gets the full path of option package for given package id in the OptionPackageDirectory
        /// </summary>
        /// <param name="optionPackageId">The Id of the OptionPackage.</param>
        /// <returns>Full path of option package.</returns>
        public virtual string GetOptionPackagePath(string optionPackageId)
        {
            return GetOptionPackagePath(OptionPackageDirectory, optionPackageId);
        }

        /// <summary>
        ///     Gets the full path of option package for given package id in the specified optionsRootDirectory
        /// </summary>
        /// <param name="optionsRootDirectory">The path of the options root directory for searching the option package in.</param>
        /// <param name="optionPackageId">The Id of the OptionPackage.</param>
        /// <returns>Full path of option package.</returns>
        public virtual string GetOptionPackagePath(string optionsRootDirectory, string optionPackageId)
        {
            return Path.Combine(Path.Combine(optionsRootDirectory, optionPackageId), optionPackageId + KopExtension);
        }

        /// <summary>
        ///     Gets the options packages.
        /// </summary>
        /// <returns>A list of all paths.</returns>
        public virtual IList<LandaliaOptionPackage> GetOptionPackages(RepositoryLocation repositoryLocation)
        {
            DirectoryInfo optionRoot;
            switch (repositoryLocation)
            {
                case RepositoryLocation.OptionMetaDataDirectory:
                    optionRoot = new DirectoryInfo(ApplicationEnvironment.Current.TechPackageDirectory);
                    break;
                case RepositoryLocation.OptionRepositoryDirectory:
                case RepositoryLocation.WorkVisualDownloadDirectory:
                    optionRoot = new DirectoryInfo(OptionPackageDirectory);
                    break;
                default:
                    throw new InvalidEnumArgumentException("Value unknown", (int)repositoryLocation,
                        typeof(RepositoryLocation));
            }

            List<LandaliaOptionPackage> options = new List<LandaliaOptionPackage>();
            if (optionRoot.Exists)
            {
                DirectoryInfo[] optionDirectories = optionRoot.GetDirectories();
                foreach (DirectoryInfo optionFiles in optionDirectories)
                {
                    // Only a package whose file name equals its folder name is found. Other .kop
                    // files in the folder are ignored.
                    string kopFileName = Path.Combine(optionFiles.FullName, optionFiles.Name + KopExtension);

                    // Control if expected option package exits
                    if (File.Exists(kopFileName))
                    {
                        // Create structure for option package with data and files
                        try
                        {
                            LandaliaOptionPackage package = GetOptionPackage(kopFileName);
                            options.Add(package);
                        }
                        catch (Exception)
                        {
                            MessageLogger.WriteError("General",
                                "ErrorReadingCorruptedPackageWithPath", null,
                                kopFileName);
                        }
                    }
                }

                return options;
            }

            // A missing repository folder is created and an empty list is returned. The
            // OptionMetaDataDirectory location returns the same empty list.
            optionRoot.Create();

            return new List<LandaliaOptionPackage>();
        }

        /// <summary>
        ///     Determines whether [is option package contained] [the specified option].
        /// </summary>
        /// <param name="option">The option.</param>
        /// <returns>
        /// <c>true</c> if [is option package contained] [the specified option]; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool IsPackageContained(OptionData option)
        {
            return File.Exists(GetOptionPackagePath(option));
        }

        /// <summary>
        /// Determines whether [is package contained] [the specified option identifier].
        /// </summary>
        /// <param name="optionId">The option identifier.</param>
        /// <returns>
        ///   <c>true</c> if [is package contained] [the specified option identifier]; otherwise, <c>false</c>
        /// </returns>
        public virtual bool IsPackageContained(string optionId)
        {
            return File.Exists(GetOptionPackagePath(optionId));
        }

        /// <summary>
        ///     Copies an option package for the given option data.
        /// </summary>
        /// <param name="optionData">The option data.</param>
        /// <exception cref="System.ArgumentNullException">optionData</exception>
        public void CopyOptionPackage(OptionData optionData)
        {
            if (optionData == null)
            {
                throw new ArgumentNullException("optionData");
            }

            string sourceFilePath = GetOptionPackagePath(optionData);
            string targetFile = Path.Combine(InstallationDirectory, string.Format("{0}{1}", optionData.Name, KopExtension));

            // Any earlier extracted folder and any earlier package copy in the installation
            // directory are removed first. If the source package is missing, nothing is copied,
            // and the old copy is still gone.
            DirectoryExtended.DeleteFailSafe(Path.Combine(InstallationDirectory, optionData.Name), true);
            FileExtended.DeleteIfExisting(targetFile);
            FileExtended.CopyIfExisting(sourceFilePath, targetFile);
        }


        /// <summary>
        /// Generates the MD5.
        /// </summary>
        /// <param name="fileSystemAccess">The file system access.</param>
        /// <param name="optionDescription">The option description.</param>
        /// <param name="extractedKopPath">The extracted kop path.</param>
        /// <returns>List of md5 strings.</returns>
        public IEnumerable<string> GenerateMd5(IFileSystemAccess fileSystemAccess, IOptionDescription optionDescription,
            String extractedKopPath)
        {
            List<string> md5Extraction = new List<string>();

            // Create a timestamp for CheckMD5 to know when the CD has been generated
            string md5Date = "# Date = " + DateTime.Now.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            md5Extraction.Add(md5Date);

            // The +1 also strips the separator after the root folder. For example, with root
            // "C:\T" and file "C:\T\a\b.src", the recorded path is "a\b.src". This assumes
            // extractedKopPath has no trailing separator.
            int kopTempDirPathLength = extractedKopPath.Length + 1;

            md5Extraction.AddRange(
                fileSystemAccess.GetFiles(extractedKopPath, "*", SearchOption.AllDirectories)
                    .Select(
                        fileName =>
                            FormatMd5Line(fileSystemAccess.GetMd5Hash(fileName), fileName.Remove(0, kopTempDirPathLength)
                                )));

            // Add external catalog files
            var md5ExternalFiles = optionDescription.ExternalFiles?.Select(externalFile =>
                {
                    // Each archive stream is opened and disposed inside the projection. ToList
                    // forces this to happen right away, while the hashes are collected.
                    using (
                        Stream stream =
                            ExternalFilesUtilities.GetArchiveFile(externalFile).OpenRead())
                    {
                        return FormatMd5Line(
                            FileExtended.GetMd5Hash(stream),
                            externalFile.ArchiveFolderPath);
                    }
                })?.ToList();
            if (md5ExternalFiles != null && md5ExternalFiles.Any())
            {
                md5Extraction.Add("# Catalog files");
                md5Extraction.AddRange(md5ExternalFiles);
            }

            return md5Extraction;
        }

        /// <summary>
        /// Checks the MD5.
        /// </summary>
        /// <param name="fileSystemAccess">The file system access.</param>
        /// <param name="optionDescription">The option description.</param>
        /// <param name="kopPath">The kop path.</param>
        /// <returns></returns>
        public Md5ValidationItem CheckMd5(IFileSystemAccess fileSystemAccess, IOptionDescription optionDescription,
            string kopPath)
        {
            List<string> generatedMd5 = GenerateMd5(fileSystemAccess, optionDescription, kopPath).ToList();
            // The generated list also hashes the checksum file itself, since it lies inside the
            // extracted folder, so that line is dropped before comparing. Any other file whose
            // path contains "CD.MD5" is dropped too.
            generatedMd5.RemoveAll(x => x.Contains("CD.MD5"));

            // Skip(1) drops the first line of the stored checksum file, which matches the "# Date"
            // header GenerateMd5 writes first. The stored file must use CRLF line ends, otherwise
            // the whole file becomes one line and is skipped.
            List<string> originalMd5 = Regex
                .Split(fileSystemAccess.ReadAllText(kopPath + "\\CD.MD5"), "\r\n")
                .Skip(1)
                .ToList();

            Dictionary<string, string> originalMd5Contents = GenerateDictionary(originalMd5);
            Dictionary<string, string> newMd5Contents = GenerateDictionary(generatedMd5);
            return CompareMD5Lines(originalMd5Contents, newMd5Contents);
        }

        /// <summary>
        /// Extracts all file.
        /// </summary>
        /// <param name="kopPath">The kop path.</param>
        /// <param name="targetPath">The target path.</param>
        public void ExtractAllFile(string kopPath, string targetPath)
        {
            if (!File.Exists(kopPath))
            {
                throw new ArgumentException("File '{0}' does not exist.".FormatInvariant(kopPath), "kopPath");
            }

            using (var zipFile = new ZipFile(kopPath))
            {
                foreach (ZipEntry entry in zipFile.Entries)
                {
                    // Every entry is checked before anything is written. A single entry that
                    // resolves outside targetPath aborts the whole extraction, and no files are
                    // written at all.
                    if (!IsInsideDirectory(targetPath, entry.FileName))
                    {
                        throw new InvalidOperationException(
                            "Entry '{0}' of file '{1}' points outside of the target directory.".FormatInvariant(
                                entry.FileName, kopPath));
                    }
                }

                zipFile.ExtractAll(targetPath);
            }
        }

        /// <summary>
        /// Determines whether a relative path resolves to a location inside the given base directory.
        /// </summary>
        /// <param name="baseDirectory">The base directory.</param>
        /// <param name="relativePath">The relative path.</param>
        /// <returns><c>true</c> if the path stays inside the base directory; otherwise, <c>false</c>.</returns>
        private static bool IsInsideDirectory(string baseDirectory, string relativePath)
        {
            string baseDir = string.IsNullOrEmpty(baseDirectory) ? "." : baseDirectory;
            // The trailing separator is normalized to exactly one. Without it, "C:\Opt" would also
            // accept the sibling "C:\Options\x". An empty baseDirectory is treated as the current
            // directory.
            string basePath = Path.GetFullPath(baseDir)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(baseDir, relativePath));
            // The comparison ignores case, to match the case-insensitive Windows file system. A
            // path equal to the base itself fails this check, because basePath ends in a
            // separator.
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        internal static void SetInstance(IOptionPackageAccess optionDataAccess)
        {
            instance = optionDataAccess;
        }

        /// <summary>
        ///     Merges two list of option data.
        /// </summary>
        /// <param name="preparedOptionFiles">First option list</param>
        /// <param name="installedOptionData">Second option list</param>
        /// <returns>Merged option list</returns>
        internal static IList<FullOptionData> MergeOptionList(
            [NotNull] IOrderedEnumerable<OptionData> preparedOptionFiles,
            [NotNull] IOrderedEnumerable<OptionData> installedOptionData)
        {
            if (preparedOptionFiles == null)
            {
                throw new ArgumentNullException("preparedOptionFiles");
            }

            if (installedOptionData == null)
            {
                throw new ArgumentNullException("installedOptionData");
            }

            IEnumerator<OptionData> preparedEnumerator = preparedOptionFiles.GetEnumerator();
            IEnumerator<OptionData> installedEnumerator = installedOptionData.GetEnumerator();
            List<FullOptionData> options = new List<FullOptionData>();

            // Set first walk
            OptionData preparedOption = null;
            OptionData installedOption = null;

            if (preparedEnumerator.MoveNext())
            {
                preparedOption = preparedEnumerator.Current;
            }

            if (installedEnumerator.MoveNext())
            {
                installedOption = installedEnumerator.Current;
            }

            // This is a sorted merge and assumes both inputs are ordered by the same Comparer.
            // Options that compare equal are joined into one entry that is both installed and
            // downloadable, and the installed data wins.
            while (preparedOption != null || installedOption != null)
            {
                // A null side means that list is exhausted, so the remaining side is always taken.
                // Because OrderBy sorts null elements first, a null OptionData in either list
                // would end the walk on that list early.
                int compareResult = installedOption == null
                    ? -1
                    : preparedOption == null ? 1 : Comparer.Compare(preparedOption, installedOption);

                if (compareResult < 0)
                {
                    options.Add(new FullOptionData(preparedOption)
                    {
                        CanDownloaded = true
                    });

                    // Only the side that was consumed moves forward. On a tie, both sides move
                    // forward together.
                    preparedOption = preparedEnumerator.MoveNext() ? preparedEnumerator.Current : null;
                }
                else if (compareResult > 0)
                {
                    options.Add(new FullOptionData(installedOption)
                    {
                        IsInstalled = true
                    });

                    installedOption = installedEnumerator.MoveNext() ? installedEnumerator.Current : null;
                }
                else
                {
                    options.Add(new FullOptionData(installedOption)
                    {
                        IsInstalled = true,
                        CanDownloaded = true
                    });

                    preparedOption = preparedEnumerator.MoveNext() ? preparedEnumerator.Current : null;
                    installedOption = installedEnumerator.MoveNext() ? installedEnumerator.Current : null;
                }
            }

            return options;
        }

        internal static void SetInstance(OptionPackageAccess optionPackageAccess)
        {
            instance = optionPackageAccess;
        }

        /// <summary>
        ///     Extracts a certain file from an option package and returns the file location.
        /// </summary>
        /// <param name="kopPath">Path of the option package</param>
        /// <param name="archiveFileName">Path of the xml file in the option package</param>
        /// <param name="leaveExisting">If <c>true</c > the file will not be overwritten</param>
        /// <returns>Location of the file</returns>
        private static string ExtractFile(string kopPath, string archiveFileName, bool leaveExisting)
        {
            string target = DirectoryExtended.GetDirectoryName(kopPath);

            return ExtractFile(kopPath, archiveFileName, target, leaveExisting);
        }

        /// <summary>
        ///     Extracts a certain file from an option package and returns the file location.
        /// </summary>
        /// <param name="kopPath">Path of the option package</param>
        /// <param name="fileNameToExtract">Path of the xml file in the option package</param>
        /// <param name="targetPath">The target path for extracted files</param>
        /// <param name="leaveExisting">If <c>true</c > the file will not be overwritten</param>
        /// <returns>Location of the file</returns>
        private static string ExtractFile(string kopPath, string fileNameToExtract, string targetPath,
            bool leaveExisting)
        {
            string returnValue = Path.Combine(targetPath, fileNameToExtract);

            // The file is extracted when overwriting is wanted or when it does not exist yet. The
            // returned path is the expected location, even if the archive had no such entry.
            if (!leaveExisting || !File.Exists(returnValue))
            {
                using (ZipFile zipFile = new ZipFile(kopPath))
                {
                    // The entry is selected by name. Extraction keeps the entry's internal
                    // folders, so the returned path is correct only for entries at the archive
                    // root.
                    zipFile.ExtractSelectedEntries(fileNameToExtract, string.Empty, targetPath,
                        ExtractExistingFileAction.OverwriteSilently);
                }
            }

            return returnValue;
        }

        /// <summary>
        ///     Extracts the file.
        /// </summary>
        /// <param name="optionData">The option data.</param>
        /// <param name="destinationPath">The destination path.</param>
        /// <param name="entry">The entry.</param>
        /// <param name="fileName">Name of the file.</param>
        private static void ExtractFile(OptionData optionData, string destinationPath, ZipEntry entry,
            string fileName)
        {
            // The entry is renamed so it is extracted below a folder named after the option. This
            // changes the entry inside the open ZipFile object.
            entry.FileName = Path.Combine(optionData.Name, fileName);
            entry.Attributes = FileAttributes.Normal;
            entry.Extract(destinationPath, ExtractExistingFileAction.OverwriteSilently);
        }

        /// <summary>
        ///     Extracts the meta data from the a ZIP file
        /// </summary>
        /// <param name="kopPath">Path of the zip file</param>
        /// <returns>Path to the extracted meta data</returns>
        private static string ExtractMetaData(string kopPath)
        {
            return ExtractFile(kopPath, MetadataFileName, false);
        }

        /// <summary>
        /// Gets the option installation path.
        /// </summary>
        /// <param name="optionPackageId">The option package identifier.</param>
        /// <returns>The option installation path.</returns>
        private string GetOptionInstallationPath(string optionPackageId)
        {
            return Path.Combine(InstallationDirectory, optionPackageId);
        }

        /// <summary>
        /// Gets the integrated option installation path.
        /// </summary>
        /// <param name="optionPackageIdentifier">The option package identifier.</param>
        /// <returns>The integrated option installation path.</returns>
        private static string GetIntegratedOptionInstallationPath(string optionPackageIdentifier)
        {
            return Path.Combine(ApplicationEnvironment.Current.TechPackageDirectory, optionPackageIdentifier);
        }

        /// <summary>
        /// Compares the MD5 lines.
        /// </summary>
        /// <param name="originalMd5Contents">The original MD5 contents.</param>
        /// <param name="newMd5Contents">The new MD5 contents.</param>
        /// <returns>Result of validation.</returns>
        private Md5ValidationItem CompareMD5Lines(Dictionary<string, string> originalMd5Contents,
            Dictionary<string, string> newMd5Contents)
        {
            // Each Intersect on a dictionary's keys or values removes duplicates. For example, if
            // three original files share one hash, this list holds one entry while the dictionary
            // holds three.
            var originalMd5Hashes = originalMd5Contents.Values
                .Intersect(newMd5Contents.Values)
                .ToList();

            List<string> intersectionOfKeys = originalMd5Contents.Keys
                .Intersect(newMd5Contents.Keys)
                .ToList();

            // More recorded files than files on disk is reported first, listing the recorded names
            // that are no longer present. The checks run in a fixed order and only the first
            // failing one produces a result.
            if (originalMd5Contents.Count > newMd5Contents.Count)
            {
                var notExistingInValidation = originalMd5Contents.Keys.Except(intersectionOfKeys).ToList();
                return new Md5ValidationItem(ValidationResult.LessRecordsInValidation, notExistingInValidation);
            }

            if (originalMd5Contents.Count < newMd5Contents.Count)
            {
                var notExistingInOriginal = newMd5Contents.Keys.Except(intersectionOfKeys).ToList();
                return new Md5ValidationItem(ValidationResult.LessRecordsInOriginal, notExistingInOriginal);
            }

            // With equal counts, a smaller key intersection means some files were renamed or
            // swapped for others. The keys reported are the new names that have no match in the
            // original list.
            if (intersectionOfKeys.Count != originalMd5Contents.Count)
            {
                var changedKeyNames = newMd5Contents.Keys.Except(intersectionOfKeys).ToList();
                return new Md5ValidationItem(ValidationResult.Invalid, changedKeyNames);
            }

            // This catches hashes that appear nowhere in the original list, whatever file they sit
            // under. A file whose content now equals another file's original content passes this
            // step and is caught by the per-key comparison further down.
            var changedFilesNames = newMd5Contents.Where(x => !originalMd5Contents.ContainsValue(x.Value))
                .Select(x => x.Key).ToList();
            if (changedFilesNames.Count > 0)
            {
                return new Md5ValidationItem(ValidationResult.Invalid, changedFilesNames);
            }

            // Duplicate hash values in the original list shrink the value intersection below the
            // record count. In that case the files are grouped by hash, and any original hash
            // group missing from the new list is reported.
            if (originalMd5Hashes.Count != originalMd5Contents.Count)
            {
                var changedHahses = originalMd5Contents.GroupBy(x => x.Value)
                    .ToDictionary(x => x.Key, x => x.Select(i => i.Key).ToList());
                var newGroup = newMd5Contents.GroupBy(x => x.Value)
                    .ToDictionary(x => x.Key, x => x.Select(i => i.Key).ToList());

                if (changedHahses.Count != newGroup.Count)
                {
                    var changedFileNames = changedHahses.Where(x => !newGroup.ContainsKey(x.Key))
                        .SelectMany(x => x.Value).Distinct().ToList();
                    return new Md5ValidationItem(ValidationResult.Invalid, changedFileNames);
                }
            }

            // Every key reaching this point exists in both dictionaries, because the counts match
            // and the key intersection covers all original keys, so the indexer cannot throw here.
            var changedMd5Files = newMd5Contents.Where(x => originalMd5Contents[x.Key] != x.Value)
                .Select(x => x.Key).ToList();

            if (changedMd5Files.Count != 0)
            {
                return new Md5ValidationItem(ValidationResult.Invalid, changedMd5Files);
            }

            return new Md5ValidationItem(ValidationResult.Valid, null);
        }

        /// <summary>
        /// Generates the dictionary.
        /// </summary>
        /// <param name="originalMd5">The original MD5.</param>
        /// <returns>A MD5 file as dictionary.</returns>
        private Dictionary<string, string> GenerateDictionary(IEnumerable<string> originalMd5)
        {
            Dictionary<string, string> originalMd5Contents = new Dictionary<string, string>();
            foreach (string s in originalMd5)
            {
                // Each line is split on " *". For example, "abc123 *Dir/File.txt" gives the key
                // "Dir/File.txt" and the hash "abc123". Header lines such as "# Date = ..."
                // contain no " *" and are ignored.
                var md5Content = Regex.Split(s, " \\*");
                if (md5Content.Length >= 2)
                {
                    // If the same path appears twice, the later line wins, so the dictionary holds
                    // one hash per path.
                    originalMd5Contents[md5Content[1]] = md5Content[0];
                }
            }

            return originalMd5Contents;
        }

        /// <summary>
        /// Formats the MD5 line.
        /// </summary>
        /// <param name="md5">The file hash.</param>
        /// <param name="internalPath">The internal path.</param>
        /// <returns>Line for md5 file.</returns>
        private static string FormatMd5Line(string md5, string internalPath)
        {
            return md5 + " *" + internalPath;
        }

        /// <summary>
        /// Extract file and directory which need for installation process.
        /// </summary>
        private static IEnumerable<string> ExtractFilesFromDirectory
        {
            // Only archive entries below these root folders are extracted by ExtractSetup. The
            // match is a case-insensitive prefix match, and the trailing "/" keeps similarly named
            // folders out.
            get
            {
                yield return OldRoot;
                yield return string.Format(CultureInfo.InvariantCulture, "{0}/", "UserTech");
                yield return string.Format(CultureInfo.InvariantCulture, "{0}/", "Templates");
                yield return string.Format(CultureInfo.InvariantCulture, "{0}/", "CPC Certificates");
                yield return string.Format(CultureInfo.InvariantCulture, "{0}/", "Kxr");
                yield return string.Format(CultureInfo.InvariantCulture, "{0}/", "UserFiles");
                yield return string.Format(CultureInfo.InvariantCulture, "{0}/", "SmartHMI");
            }
        }
    }
}
