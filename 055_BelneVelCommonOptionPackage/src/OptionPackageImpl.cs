/*
 * Wraps one opened option package for editing. The constructor reads MetaData.xml from the store's
 * KOP temp directory, wraps each package subfolder as a directory object, opens the catalog and
 * copies option-description values into settable properties. Setters change only the in-memory
 * metadata or these properties; nothing reaches disk until the store raises SolutionSaving.
 * OnPrepareSave then recomputes dependencies, writes MetaData.xml, the version ini and the KOP
 * configuration, writes the properties back into the option description in one object-store
 * transaction, and saves the catalog. SolutionClosing unhooks both handlers, closes the catalog
 * and drops the store reference; static helpers load and save metadata and rewrite external-file
 * manifests.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.EitherOptionDependency;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.Interfaces.PlatformDependency;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.Contracts.KopFileInformation;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Common.OptionPackage.Commands.Contracts;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Helper;
using BelneVel.Common.OptionPackage.SchemaUpdate;
using BelneVel.Common.OptionPackage.Updater;
using BelneVel.Common.OptionPackage.Validation;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Contracts.DeviceInfo.Templates;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.ComRegistry;
using BelneVel.DeploymentPackage.OptionPackage.Dependencies;
using BelneVel.DeploymentPackage.OptionPackage.ExternalTools;
using BelneVel.DeploymentPackage.OptionPackage.KopConfiguration;
using BelneVel.DeploymentPackage.OptionPackage.UserFiles;
using BelneVel.AtomsServices;
using Version = BelneVel.Contracts.Version;
using Action = BelneVel.DeploymentPackage.Action;

namespace BelneVel.Common.OptionPackage
{
    /// <summary>
    /// This implementation has to be accessed over the <see cref="IOptionPackageStore"/>.Current property.
    /// It reads and writes the metadata and configuration files of the option package.
    /// </summary>
    internal class OptionPackageImpl : IOptionPackage
    {
        private readonly ISyritiaConfigurationService syritiaConfigurationService;
        /// <summary>
        /// Used in the constructor to load the KOP configuration and in OnPrepareSave to save it
        /// back into the same KOP temp directory.
        /// </summary>
        private readonly IKopConfigurationAccess kopConfigurationAccess;
        /// <summary>
        /// Kept as the concrete OptionPackageDirectory so that OnPrepareSave can call Refresh on it
        /// before checking for Setup.exe; the public KrcSetupDirectory property exposes it through
        /// the interface.
        /// </summary>
        private readonly OptionPackageDirectory krcSetupDirectory;
        private readonly IObjectStore objectStore;
        /// <summary>
        /// The deserialized MetaData.xml content shared by Name, DisplayName, Version,
        /// VersionAppendix, SupportedKrcVersion, SchemaVersion and UserAccessibleDirs; it is
        /// written to disk only by OnPrepareSave through SaveMetadata.
        /// </summary>
        private OptionData metadata;
        /// <summary>
        /// Set to null by OnClosing, so every member that goes through it has to run while the
        /// solution is still open.
        /// </summary>
        private IOptionPackageStore optionPackageStore;

        /// <summary>
        /// The caller has to be granted the FullTrust permission set.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public OptionPackageImpl([NotNull] IOptionPackageStore optionPackageStore, [NotNull] ISyritiaConfigurationService syritiaConfigurationService,
            [NotNull] IKopConfigurationAccess kopConfigurationAccess, [CanBeNull] String catalogName)
        {
            // catalogName is the only argument allowed to be null; the three services are checked
            // here before any of them is used.
            if (optionPackageStore == null) throw new ArgumentNullException("optionPackageStore");
            if (syritiaConfigurationService == null) throw new ArgumentNullException("syritiaConfigurationService");
            if (kopConfigurationAccess == null) throw new ArgumentNullException("kopConfigurationAccess");

            this.optionPackageStore = optionPackageStore;
            this.syritiaConfigurationService = syritiaConfigurationService;
            this.kopConfigurationAccess = kopConfigurationAccess;
            objectStore = optionPackageStore.ObjectStore;

            // Metadata has to be loaded first, because the catalog below is opened with
            // metadata.Name and metadata.Version; a missing or unreadable file stops construction
            // with the exception from GetMetadata.
            this.metadata = GetMetadata(Path.Combine(optionPackageStore.KopTempDirPath, "MetaData.xml"));

            krcSetupDirectory = new OptionPackageDirectory(OptionPackagePathsLocator.GetKrcSetupPath(optionPackageStore));
            WorkVisualDirectory = new OptionPackageDirectory(OptionPackagePathsLocator.GetWorkVisualPath(optionPackageStore));
            WorkVisualExtraFilesDirectory = new OptionPackageDirectory(OptionPackagePathsLocator.GetWorkVisualExtraFilesPath(optionPackageStore));
            UserTechDirectory = new OptionPackageDirectory(OptionPackagePathsLocator.GetUserTechPath(optionPackageStore));
            DeviceDescriptionsDirectory = new OptionPackageDirectory(OptionPackagePathsLocator.GetDeviceDescriptionsPath(optionPackageStore));
            CpcCertificatesDirectory = new OptionPackageDirectory(OptionPackagePathsLocator.GetCpcCertificatesPath(optionPackageStore));
            TemplatesDirectory = new OptionPackageDirectory(OptionPackagePathsLocator.GetTemplatesPath(optionPackageStore));
            SmartHmiPluginDirectory = new OptionPackageDirectory(OptionPackagePathsLocator.GetSmartHmiPluginPath(optionPackageStore));
            KxrDirectory = new OptionPackageDirectory(OptionPackagePathsLocator.GetKxrPath(optionPackageStore));
            RegistryDirectory = new OptionPackageDirectory(OptionPackagePathsLocator.GetRegistryPath(optionPackageStore));
            DriversDirectory = new OptionPackageDirectory(OptionPackagePathsLocator.GetDriversPath(optionPackageStore));
            HelpDirectory = new OptionPackageDirectory(OptionPackagePathsLocator.GetHelpPath(optionPackageStore));
            ExternalToolsDirectory = new OptionPackageDirectory(OptionPackagePathsLocator.GetExternalToolsPath(optionPackageStore));
            TraceDirectory = new OptionPackageDirectory(OptionPackagePathsLocator.GetTracePath(optionPackageStore));
            // The registry folder always gets its Install and Uninstall subfolders, whether the
            // package is new or not.
            RegistryDirectory.CreateSubDirectory("Install");
            RegistryDirectory.CreateSubDirectory("Uninstall");
            UserFilesDirectory = CreateUserFilesDirectory(this.optionPackageStore);

            // A null catalogName falls back to "Catalog". The option description is taken from
            // this catalog, so every property read below depends on this call succeeding.
            this.Catalog = CatalogHandler.OpenCatalog(optionPackageStore, metadata.Name, metadata.Version.ToSystemVersion(), catalogName ?? "Catalog");
            this.OptionDescription = CatalogHandler.GetOptionDescription(Catalog);


            // Creator comes from the metadata, while the other values come from the option
            // description; OnPrepareSave writes both places back.
            this.Creator = metadata.Customer;
            this.Contact = OptionPropertiesRoot.GetContact(OptionDescription);
            this.OptionInstallationType = OptionPropertiesRoot.GetOptionInstallationType(OptionDescription);
            this.ForceColdBootOnInstallation = OptionPropertiesRoot.GetForceColdBootOnInstallation(OptionDescription);
            this.HasCodeGenerator = OptionPropertiesRoot.GetHasCodeGenerator(OptionDescription);
            this.RestoreUserFilesAfterKssUpdate = OptionPropertiesRoot.GetRestoreUserFilesAfterKssUpdate(OptionDescription);

            // The flag is static, so it is shared by all instances; when it is set, the values
            // just read from the option description are overridden with new-package defaults.
            if (IsOptionPackageNewlyCreated)
            {
                //In case of a new option package the installation type is hybrid
                this.OptionInstallationType = OptionInstallationType.Hybrid;
                this.HasCodeGenerator = false;
                // Creates one device-description subfolder per configured bus device type; this
                // happens only for a newly created package.
                this.GenerateDeviceDescriptionsFolders();
            }

            this.FileManipulationContainers = this.OptionDescription.GetAllFileChangesManipulations<FileManipulation>();
            this.FileUpdateActionContainers = this.OptionDescription.GetAllFileChangesManipulations<FileUpdateAction>();
            this.PlatformDependencies = this.OptionDescription.GetPlatformDependencies();
            this.EitherOptionDependencies = this.OptionDescription.GetEitherOptionDependencies();
            this.FilePathDeleteContainers = this.OptionDescription.GetFileDeleteContainers();

            // These handlers tie the instance to the store's lifecycle: saving runs OnPrepareSave
            // and closing runs OnClosing, which removes both subscriptions again.
            optionPackageStore.SolutionClosing += this.OnClosing;
            optionPackageStore.SolutionSaving += this.OnPrepareSave;

            // Clearing the shared flag here means only the first instance built after the flag was
            // set receives the new-package defaults.
            IsOptionPackageNewlyCreated = false;

            // The KOP configuration is loaded with the schema version read from MetaData.xml;
            // Templates, UserFilesConfigurations, ComRegistryConfiguration and ExternalTools all
            // read from this container.
            this.KopConfigurationContainer = kopConfigurationAccess.Load(optionPackageStore.KopTempDirPath, this.MetaData.SchemaVersion, true);
        }

        public ICatalog Catalog { get; set; }

        public IOptionDescription OptionDescription { get; }

        /// <summary>
        /// Indicates the creator of the option.
        /// </summary>
        public String Creator { get; set; }

        /// <summary>
        /// Indicates the contact person.
        /// </summary>
        public string Contact { get; set; }

        /// <summary>
        /// The list with other options this option has been developed with.
        /// </summary>
        public ReadOnlyCollection<DependentOption> DependentOptions
        {
            get
            {
                // Builds a new read-only collection on every call, one DependentOption per stored
                // string, so changes to it cannot reach the metadata; the list is rebuilt from the
                // dependencies in OnPrepareSave.
                return new ReadOnlyCollection<DependentOption>(this.metadata.DependentOptions.Select(x => new DependentOption(x)).ToList());
            }
        }

        public IOptionPackageDirectory DeviceDescriptionsDirectory { get; }

        public IOptionPackageDirectory CpcCertificatesDirectory { get; }

        public IOptionPackageDirectory KxrDirectory { get; }

        public IOptionPackageDirectory UserFilesDirectory { get; }

        public IOptionPackageDirectory RegistryDirectory { get; }

        public IOptionPackageDirectory TraceDirectory { get; }

        public IOptionPackageDirectory TemplatesDirectory { get; }

        public IOptionPackageDirectory SmartHmiPluginDirectory { get; }

        public IOptionPackageDirectory DriversDirectory { get; }

        /// <summary>
        /// Indicates whether the user files are restored after a KSS update.
        /// </summary>
        public bool RestoreUserFilesAfterKssUpdate { get; set; }

        public IOptionPackageDirectory HelpDirectory { get; }

        public IOptionPackageDirectory ExternalToolsDirectory { get; }

        /// <summary>
        /// Setting the display name also updates the <see cref="Name"/>.
        /// </summary>
        public String DisplayName
        {
            get { return metadata.DisplayName; }

            set
            {
                // Setting the same display name returns early, so Name is not recomputed.
                if (value == this.DisplayName) return;

                metadata.DisplayName = value;

                // Name is derived from the new display name with every match of the
                // name-correction pattern removed, so a name set earlier by hand is overwritten.
                SetName(value);
            }
        }

        public IOptionPackageDirectory KrcSetupDirectory
        {
            get { return this.krcSetupDirectory; }
        }

        /// <summary>
        /// Corresponds with metadata.Name.
        /// </summary>
        public String Name
        {
            get { return metadata.Name; }

            set
            {
                // An equal value leaves the metadata untouched; the value is not checked or
                // corrected, unlike the one derived through DisplayName.
                if (value == this.Name) return;
                metadata.Name = value;
            }
        }

        /// <summary>
        /// The supported controller version, stored without blanks.
        /// </summary>
        public string SupportedKrcVersion
        {
            get { return metadata.SupportedKrcVersion; }

            set
            {
                // All blanks are removed before comparing, so "KSS 8.6" is stored as "KSS8.6". A
                // null value throws here because Replace is called on it. OnPrepareSave replaces
                // this value with one derived from the dependencies.
                value = value.Replace(" ", String.Empty);
                if (value == metadata.SupportedKrcVersion) return;

                metadata.SupportedKrcVersion = value;
            }
        }

        public IList<DirTreeNode> UserAccessibleDirs
        {
            get
            {
                // Reloads the metadata from MetaData.xml in the KOP temp directory if the field is
                // null; this needs the store, so it fails after closing.
                if (metadata == null)
                {
                    metadata = GetMetadata(Path.Combine(optionPackageStore.KopTempDirPath, "MetaData.xml"));
                }

                if (metadata.UserAccessibleDirs == null)
                {
                    // The empty list is stored in the metadata, so callers that add to the
                    // returned list change what is saved.
                    metadata.UserAccessibleDirs = new List<DirTreeNode>();
                }

                return metadata.UserAccessibleDirs;
            }

            set
            {
                // Compared by reference with the stored list; any other list, even one with equal
                // content, is copied with ToList and a null value becomes an empty list.
                if (value == this.UserAccessibleDirs) return;

                metadata.UserAccessibleDirs = value?.ToList() ?? new List<DirTreeNode>();
            }
        }

        public IList<PlatformDependency> PlatformDependencies { get; }

        public IList<EitherOptionDependency> EitherOptionDependencies { get; }

        public IList<DependencyFileInfoContainer<FileManipulation>> FileManipulationContainers { get; }

        public IList<DependencyFileInfoContainer<FileUpdateAction>> FileUpdateActionContainers { get; }

        /// <summary>
        /// The version of the option package. Values that cannot be parsed are ignored.
        /// </summary>
        public string Version
        {
            get { return this.metadata.Version.ToString(); }

            set
            {
                // A value that TryParseVersion cannot parse yields null and leaves the version
                // unchanged, with no error raised to the caller.
                var systemVersion = SchemaVersionChecker.TryParseVersion(value);
                if (systemVersion == null) return;

                var version = new Version(systemVersion);

                // The parsed value is wrapped in the contracts Version type and compared with the
                // stored one, so "2.0.15" written twice changes nothing the second time.
                if (version == this.metadata.Version) return;

                this.metadata.Version = version;
            }
        }

        /// <summary>
        /// This is the optional version appendix (for example Alpha or Beta).
        /// </summary>
        public string VersionAppendix
        {
            get { return this.metadata.VersionAppendix; }
            set
            {
                if (value == this.metadata.VersionAppendix) return;

                this.metadata.VersionAppendix = value;
            }
        }

        public string SchemaVersion
        {
            get { return metadata.SchemaVersion; }

            // Only OnPrepareSave sets this, to the current schema version, right before
            // MetaData.xml is written.
            private set
            {
                if (value == metadata.SchemaVersion) return;

                metadata.SchemaVersion = value;
            }
        }

        public OptionInstallationType OptionInstallationType { get; set; }

        public IOptionPackageDirectory WorkVisualDirectory { get; }

        public IOptionPackageDirectory WorkVisualExtraFilesDirectory { get; }

        public IOptionPackageDirectory UserTechDirectory { get; }

        /// <summary>
        /// The configuration store for Templates, User files, Com Registry, ExternalTools.
        /// </summary>
        public KopConfigurationContainer KopConfigurationContainer { get; }

        /// <summary>
        /// The list of templates of the option package.
        /// </summary>
        public IList<Template> Templates
        {
            get { return this.KopConfigurationContainer.Templates; }
        }

        /// <summary>
        /// The directories of the option package which can contain automatically installed user files.
        /// The corresponding locations on the robot controller can be found at <see cref="UserFilesConfiguration.ControllerDirectoryPath" />.
        /// <seealso cref="UserFilesConfiguration.ControllerDirectoryPath" />
        /// </summary>
        public IList<UserFilesConfiguration> UserFilesConfigurations
        {
            get { return this.KopConfigurationContainer.UserFilesConfigurations; }
        }

        /// <summary>
        /// The COM registry configuration, see <see cref="COMRegistryConfiguration.RegistryRootDirectory" />,
        /// <see cref="COMRegistryConfiguration.KeyPath" />, <see cref="COMRegistryConfiguration.ClsId" />.
        /// </summary>
        public COMRegistryConfiguration ComRegistryConfiguration => this.KopConfigurationContainer.ComRegistryConfiguration;

        /// <summary>
        /// The list of tools that are installed explicitly by the KOP.
        /// </summary>
        public IList<ExternalToolMetaData> ExternalTools => this.KopConfigurationContainer.ExternalTools;

        /// <summary>
        /// Gets the metadata contained in the option package.
        /// </summary>
        public OptionData MetaData
        {
            get { return metadata; }
        }

        /// <summary>
        /// Provides final-file path information for a DependencyNode container that shall delete a file.
        /// </summary>
        public IList<DependencyFileInfoContainer<String>> FilePathDeleteContainers { get; }

        /// <summary>
        /// Indicates, if the controller has to be restarted for the installation of this option.
        /// </summary>
        public Boolean ForceColdBootOnInstallation { get; set; }

        /// <summary>
        /// Indicates whether the option package includes a code generator.
        /// </summary>
        public bool HasCodeGenerator { get; set; }

        /// <summary>
        /// Shared by every instance: whoever creates a package sets it before constructing, and the
        /// constructor clears it after applying the new-package defaults.
        /// </summary>
        public static Boolean IsOptionPackageNewlyCreated { get; set; }

        public String GetSetupIniPath()
        {
            // The ini file is looked up under the KRC setup folder, and the lookup takes the
            // current installation type into account; the next three methods do the same for the
            // uninstall, reinstall and update ini files.
            return SetupIniFileFinder.FindSetupIniFile(this.KrcSetupDirectory.PathOnDisk, this.OptionInstallationType);
        }

        public String GetUninstallSetupIniPath()
        {
            return SetupIniFileFinder.FindUninstallIniFile(this.KrcSetupDirectory.PathOnDisk, this.OptionInstallationType);
        }

        public String GetReinstallIniPath()
        {
            return SetupIniFileFinder.FindReinstallIniFile(this.KrcSetupDirectory.PathOnDisk, this.OptionInstallationType);
        }

        public String GetUpdateIniPath()
        {
            return SetupIniFileFinder.FindUpdateIniFile(this.KrcSetupDirectory.PathOnDisk, this.OptionInstallationType);
        }

        public String GetMasterSetupIniPath()
        {
            // The master setup ini is found without regard to the installation type.
            return SetupIniFileFinder.FindMasterSetupIniFile(this.KrcSetupDirectory.PathOnDisk);
        }

        public IOptionPackageFile GetFileByPathOnDisk(string absolutePath)
        {
            // The path is normalized first, so that the parent checks and the relative path below
            // compare like with like.
            absolutePath = PathExtended.NormalizePath(absolutePath);

            var subdir = new[]
            {
                this.KrcSetupDirectory, this.WorkVisualDirectory, this.DeviceDescriptionsDirectory, this.UserTechDirectory, this.CpcCertificatesDirectory,
                this.TemplatesDirectory, this.KxrDirectory, this.SmartHmiPluginDirectory, this.UserFilesDirectory, this.RegistryDirectory, this.TraceDirectory, this.DriversDirectory
            }.FirstOrDefault(directory => PathExtended.IsChildOf(directory.PathOnDisk, absolutePath));
            // Only these twelve directories are searched, in the order listed, and the first one
            // that contains the path wins; a path outside all of them gives null.
            if (subdir == null) return null;

            // The directory resolves the file from the path relative to itself, for example
            // "Sub\a.txt" for a file in its Sub folder.
            return subdir.GetFileByPathOnDisk(PathExtended.GetRelativePath(subdir.PathOnDisk, absolutePath));
        }

        public Template GetTemplate(IOptionPackageDirectory optionPackageDirectory)
        {
            var versionNode = TemplatesHelper.GetTemplateVersionNode(optionPackageDirectory);
            // A template matches only when both the folder name and the version node from
            // TemplatesHelper agree, so one folder name can have a template for each version node.
            var template = Templates.FirstOrDefault(t => t.Name == optionPackageDirectory.Name && t.VersionNode == versionNode);
            if (template != null)
            {
                return template;
            }

            // A missing template is created with edit mask "*", enabled for "DEFAULT", and added
            // to the KOP configuration list, so repeated calls return this same instance and it is
            // written at the next save.
            template = new Template
            {
                Name = optionPackageDirectory.Name,
                Comment = String.Empty,
                EditMask = "*",
                VersionNode = versionNode
            };
            template.EnabledForDirectories.Add("DEFAULT");
            Templates.Add(template);
            return template;
        }

        public void UpdateVersionAndSupportedKrcVersion()
        {
            // Reads the version ini of the package and copies its values to the store's current
            // option package through the public setters, so those setters' parsing and blank
            // removal apply.
            var versionIni = VersionIni.FromFile(OptionPackagePathsLocator.GetVersionIniPath(this.optionPackageStore));

            this.optionPackageStore.Current.Name = versionIni.Option;
            if (!String.IsNullOrEmpty(versionIni.Version))
            {
                // Build version values like "V2.0" are possible.
                // Therefore the 'V' is removed.
                this.optionPackageStore.Current.Version = versionIni.Version.Replace("V", String.Empty) + "." + versionIni.Build;
            }

            // Without supported controller versions there is nothing more to update and no
            // dependency is added.
            if (String.IsNullOrEmpty(versionIni.SupportedKrcVersions)) return;

            var supportedKrcVersion = versionIni.SupportedKrcVersions.Replace("V", String.Empty);
            this.optionPackageStore.Current.SupportedKrcVersion = supportedKrcVersion;

            if (this.optionPackageStore.Current.OptionDescription == null) return;

            var addDependencyCommand = this.optionPackageStore.OptionPackageCommandProvider.GetCommand<IAddDependencyCommand>();
            var addDependencyVersionCommand = this.optionPackageStore.OptionPackageCommandProvider.GetCommand<IAddDependencyVersionCommand>();

            // The supported controller version string is turned into a dependency, which is added
            // through the command provider; each of its versions is then added to the returned
            // dependency description with its supported flag.
            var krcDependency = DependencyManager.GetDependencyFromSupportedKrcVersion(supportedKrcVersion);
            var dependencyDescription = addDependencyCommand.Execute(this.optionPackageStore, krcDependency.Identifier,
                krcDependency.DependencyType, krcDependency.IgnoreDependencyInWoVOptionManagement);

            foreach (var dependencyVersion in krcDependency.Versions)
            {
                addDependencyVersionCommand.Execute(this.optionPackageStore, dependencyDescription, dependencyVersion.IsSupported, dependencyVersion.Version);
            }
        }

        public void SetKopFileInformation(KopFileTool tool, string version)
        {
            OptionPropertiesRoot.SetKopFileInformation(this.objectStore, this.optionPackageStore.Current.OptionDescription, tool, version);
        }

        /// <summary>
        /// Updates the external file path information when the path manifest uses no target directory within the file path under 'KRC'.
        /// </summary>
        /// <param name="externalFiles">The external files relevant for the deployment.</param>
        /// <returns>True if an update occurred, false otherwise.</returns>
        public static bool UpdateExternalFilePathIfRequired(ICollection<IExternalFile> externalFiles)
        {
            // An empty collection returns false at once; a null collection throws from Any.
            if (externalFiles.Any() == false) return false;

            bool isValueUpdated = false;

            foreach (IExternalFile externalFile in externalFiles)
            {
                // The display name is used as the file name when present; otherwise the last part
                // of the archive path is used. Entries with neither are skipped.
                string fileName = String.IsNullOrEmpty(externalFile.DisplayName) ? Path.GetFileName(externalFile.ArchiveFolderPath) : externalFile.DisplayName;
                if (String.IsNullOrEmpty(fileName)) continue;

                // #1 Is there a manifest action parameter? If none, or the file name is missing, update the path.
                // #2 When there is an action parameter, update only when it doesn't end with the file name.
                string actionParameter = externalFile.Manifest.ActionParameter;
                // A manifest whose action parameter already ends with the file name is treated as
                // pointing at the file and is left as it is.
                if (String.IsNullOrEmpty(actionParameter) == false && actionParameter.EndsWith(fileName)) continue;

                // Extract the root path from within the selected file path.
                int index = externalFile.ArchiveFolderPath.IndexOf(@"KRC\", StringComparison.OrdinalIgnoreCase);
                if (String.IsNullOrEmpty(actionParameter) && index > 0)
                {
                    // Only used when the manifest has no action parameter and "KRC\" appears after
                    // the first character; in the example the directory taken is "KRC\R1\Program".
                    actionParameter = Path.GetDirectoryName(externalFile.ArchiveFolderPath.Substring(index));
                }

                // An entry with neither an action parameter nor a usable "KRC\" part is skipped
                // and does not count as updated.
                if (String.IsNullOrEmpty(actionParameter)) continue;

                // Replace the first '\' with ':\'.
                isValueUpdated = true;
                int firstIndexOf = actionParameter.IndexOf('\\');
                // "KRC\R1\Program" becomes "KRC:\R1\Program"; a parameter without a backslash such
                // as "KRC" becomes "KRC:\". An existing action parameter that does not end with
                // the file name goes through the same step.
                string target = firstIndexOf > 0 ? actionParameter.Insert(firstIndexOf, ":") : actionParameter + @":\";

                // #3 Update the manifest.
                var elementType = KrcTargetHelper.GetElementType(target, fileName);
                // The manifest is replaced with a copy action to the target joined with the file
                // name, for example "KRC:\R1\Program\a.src", with the element type worked out from
                // that target and file name.
                externalFile.Manifest = KrcTargetHelper.GetElementManifest(elementType, Path.Combine(target, fileName), Action.Copy);
            }

            return isValueUpdated;
        }

        internal static OptionData GetMetadata(string path)
        {
            // File.OpenRead throws if the file cannot be opened; the stream is disposed when the
            // using block ends.
            using (var metaDataStream = File.OpenRead(path))
            {
                var optionData = DataContractSerializerHelper.DeserializeFromStream<OptionData>(metaDataStream, false);
                if (optionData == null)
                {
                    // A deserializer result of null is turned into an exception, so callers never
                    // receive null metadata.
                    throw new InvalidOperationException("Could not acquire metadata");
                }

                // Both lists are replaced with empty lists when missing, so code that adds to
                // them, such as OnPrepareSave, can do so without null checks.
                if (optionData.DependentOptions == null)
                {
                    optionData.DependentOptions = new List<String>();
                }

                if (optionData.Dependencies == null)
                {
                    optionData.Dependencies = new List<Dependency>();
                }

                return optionData;
            }
        }

        internal static void SaveMetadata(OptionData optionData, string path)
        {
            if (optionData == null)
            {
                throw new ArgumentNullException("optionData");
            }

            if (File.Exists(path))
            {
                // The file's attributes are reset to Normal before writing, which removes a
                // read-only flag that would otherwise make the write fail.
                File.SetAttributes(path, FileAttributes.Normal);
            }

            DataContractSerializerHelper.SerializeToFile(optionData, path);
        }

        private static IOptionPackageDirectory CreateUserFilesDirectory(IOptionPackageStore optionPackageStore)
        {
            var directory = new OptionPackageDirectory(OptionPackagePathsLocator.GetUserFilesPath(optionPackageStore));
            // The user-files folder gets every valid root folder name as a subfolder, creating
            // only those that are missing.
            FilesAndDirectoryHelper.CreateSubDirectoriesIfNotExists(directory, OptionPackageFolderNames.ValidUserFilesRootDirectoryNames);
            return directory;
        }

        private bool CheckSetupExeExists()
        {
            // A null setup path means there is no KRC setup folder and therefore no Setup.exe.
            if (OptionPackagePathsLocator.GetKrcSetupPath(this.optionPackageStore) == null) return false;

            return File.Exists(Path.Combine(OptionPackagePathsLocator.GetKrcSetupPath(this.optionPackageStore), "Setup.exe"));
        }

        private void GenerateDeviceDescriptionsFolders()
        {
            // The configuration entry is expected to be an array of bus device descriptions; any
            // other type, null or an empty array leaves the device-description folder as it is.
            var descriptionStore = syritiaConfigurationService.ReadConfiguration("BelneVel.BusDeviceDescriptions") as BusDeviceDescription[];
            if (descriptionStore == null || descriptionStore.Length < 1) return;

            foreach (var busDeviceDescription in descriptionStore)
            {
                this.DeviceDescriptionsDirectory.CreateSubDirectory(busDeviceDescription.Name);
            }
        }

        private void OnClosing(object sender, EventArgs e)
        {
            // Both handlers are removed before the store reference is dropped, so the instance no
            // longer reacts to later saves or closings.
            this.optionPackageStore.SolutionClosing -= this.OnClosing;
            this.optionPackageStore.SolutionSaving -= this.OnPrepareSave;

            CatalogHandler.CloseCatalog(this.optionPackageStore);

            // From here on, members that use the store, such as
            // UpdateVersionAndSupportedKrcVersion or SetKopFileInformation, can no longer run.
            this.optionPackageStore = null;
        }

        private void OnPrepareSave(object sender, EventArgs e)
        {
            // The setup folder is refreshed first. A Full installation without Setup.exe in that
            // folder is saved as Hybrid.
            this.krcSetupDirectory.Refresh();
            if (OptionInstallationType == OptionInstallationType.Full && !CheckSetupExeExists())
                this.OptionInstallationType = OptionInstallationType.Hybrid;

            string metaDataPath = Path.Combine(this.optionPackageStore.KopTempDirPath, "MetaData.xml");

            // The saved metadata is always stamped with the current option package schema version.
            this.SchemaVersion = Constants.ActualOptionPackageSchemaVersion.ToString();

            // Dependencies are recomputed from the option description, leaving out those marked to
            // be ignored in WoV option management; the dependent options are then rebuilt from the
            // result, so earlier content of either list is discarded.
            this.metadata.Dependencies = DependencyManager.GetDependencies(this.OptionDescription.AllDependencies.Where(x => x.IgnoreDependencyInWoVOptionManagement == false).ToList()).ToList();
            this.metadata.DependentOptions.Clear();
            var dependentOptions = DependencyManager.GetDependentOptionsFromDependencies(this.metadata.Dependencies);
            metadata.DependentOptions.AddRange(dependentOptions);
            // The supported controller version is derived from all dependencies, including the
            // ignored ones, for the robot controller type, and replaces whatever was set through
            // SupportedKrcVersion.
            metadata.SupportedKrcVersion = DependencyManager.GetSupportedControllerVersion(this.OptionDescription.AllDependencies, ControllerType.Robot);
            metadata.Customer = this.Creator;

            // MetaData.xml is written before the version ini, and the ini is built from the
            // metadata just recomputed, so both files carry the same values.
            SaveMetadata(this.metadata, metaDataPath);
            VersionIniUpdater.SaveVersionIni(metadata, this.OptionDescription.AllDependencies.ToList(), OptionPackagePathsLocator.GetVersionIniPath(this.optionPackageStore));

            this.kopConfigurationAccess.Save(this.optionPackageStore.KopTempDirPath, this.KopConfigurationContainer);

            // The properties are written back into the option description inside one object-store
            // transaction, with EndUpdate called before the block ends.
            using (var updater = new OsTrans(this.objectStore, "SetOptionDescriptionProperties"))
            {
                var kopFileInformation = OptionPropertiesRoot.GetKopFileInformation(this.OptionDescription);
                // The stored creator is replaced only when the KOP file's creation tool is the
                // engineering studio or no creator is stored yet; otherwise an existing creator is
                // kept.
                if (kopFileInformation?.CreationTool.Tool == KopFileTool.EngineeringStudio || String.IsNullOrEmpty(OptionPropertiesRoot.GetCreator(this.OptionDescription)))
                {
                    OptionPropertiesRoot.SetCreator(this.OptionDescription, this.Creator);
                }
                OptionPropertiesRoot.SetContact(this.OptionDescription, this.Contact);
                OptionPropertiesRoot.SetOptionInstallationType(this.OptionDescription, this.OptionInstallationType);
                OptionPropertiesRoot.SetForceColdBootOnInstallation(this.OptionDescription, this.ForceColdBootOnInstallation);
                OptionPropertiesRoot.SetHasCodeGenerator(this.OptionDescription, HasCodeGenerator);
                // For a Hybrid installation, restoring user files after a KSS update is always
                // switched off before being stored; the check reads the installation type through
                // the store's current package.
                if (this.optionPackageStore.Current.OptionInstallationType == OptionInstallationType.Hybrid)
                {
                    this.RestoreUserFilesAfterKssUpdate = false;
                }
                OptionPropertiesRoot.SetRestoreUserFilesAfterKssUpdate(this.OptionDescription, this.RestoreUserFilesAfterKssUpdate);
                updater.EndUpdate();
            }

            // The catalog is saved last, after the transaction has written the properties into the
            // object store it is given.
            CatalogUpdater.SaveCatalog(this, this.objectStore, OptionPackagePathsLocator.GetKopCatalogPath(this.optionPackageStore));
        }

        private void SetName(string value)
        {
            // Every match of the name-correction pattern is removed, and the result goes through
            // the Name setter, which skips an unchanged value.
            var name = Regex.Replace(value, RegularExpressions.OptionPackageNameCorrection, String.Empty);
            Name = name;
        }
    }
}
