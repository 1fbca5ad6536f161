/*
 * Declares the model of one option package. It holds descriptive strings such as name, version,
 * creator and contact, plus a set of fixed IOptionPackageDirectory roots. It also holds lists of
 * dependencies, file manipulations, file updates, external tools, templates and user file
 * settings, and methods that return ini paths or look items up. Every IList property except
 * UserAccessibleDirs is get-only, so callers edit those lists in place rather than replace them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Syritia.ObjectStore.Model;
using BelneVel.DeploymentPackage.OptionPackage.ComRegistry;
using BelneVel.DeploymentPackage.OptionPackage.ExternalTools;
using BelneVel.DeploymentPackage.OptionPackage.KopConfiguration;
using BelneVel.DeploymentPackage.OptionPackage.UserFiles;
using BelneVel.AtomsServices.Interfaces.EitherOptionDependency;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.Interfaces.PlatformDependency;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.Contracts.KopFileInformation;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfo.Templates;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.Common.OptionPackage.Contracts
{
    public interface IOptionPackage
    {
        ICatalog Catalog { get; set; }

        COMRegistryConfiguration ComRegistryConfiguration { get; }

        /// <summary>
        /// The Directory properties are get-only, each an IOptionPackageDirectory that serves as a
        /// fixed root in the package's folder tree.
        /// </summary>
        IOptionPackageDirectory CpcCertificatesDirectory { get; }

        /// <summary>
        /// Obsolete: any use raises a compiler warning, and the collection it returns is read-only.
        /// </summary>
        [Obsolete("Use Dependencies instead of DependentOptions")]
        ReadOnlyCollection<DependentOption> DependentOptions { get; }

        IOptionPackageDirectory DeviceDescriptionsDirectory { get; }

        string DisplayName { get; set; }

        IOptionPackageDirectory DriversDirectory { get; }

        IList<EitherOptionDependency> EitherOptionDependencies { get; }

        IList<ExternalToolMetaData> ExternalTools { get; }

        IOptionPackageDirectory ExternalToolsDirectory { get; }

        /// <summary>
        /// These three lists wrap their items in DependencyFileInfoContainer, typed to
        /// FileManipulation, string and FileUpdateAction respectively.
        /// </summary>
        IList<DependencyFileInfoContainer<FileManipulation>> FileManipulationContainers { get; }

        IList<DependencyFileInfoContainer<string>> FilePathDeleteContainers { get; }

        IList<DependencyFileInfoContainer<FileUpdateAction>> FileUpdateActionContainers { get; }

        bool ForceColdBootOnInstallation { get; set; }

        bool HasCodeGenerator { get; set; }

        bool RestoreUserFilesAfterKssUpdate { get; set; }

        IOptionPackageDirectory HelpDirectory { get; }

        KopConfigurationContainer KopConfigurationContainer { get; }

        IOptionPackageDirectory KrcSetupDirectory { get; }

        IOptionPackageDirectory KxrDirectory { get; }

        OptionData MetaData { get; }

        string Name { get; set; }

        IOptionDescription OptionDescription { get; }

        OptionInstallationType OptionInstallationType { get; set; }

        IList<PlatformDependency> PlatformDependencies { get; }

        IOptionPackageDirectory RegistryDirectory { get; }

        IOptionPackageDirectory SmartHmiPluginDirectory { get; }

        IList<Template> Templates { get; }

        IOptionPackageDirectory TemplatesDirectory { get; }

        IOptionPackageDirectory TraceDirectory { get; }

        /// <summary>
        /// The only list property with a setter, so the whole list can be swapped, not just edited.
        /// </summary>
        IList<DirTreeNode> UserAccessibleDirs { get; set; }

        IList<UserFilesConfiguration> UserFilesConfigurations { get; }

        IOptionPackageDirectory UserFilesDirectory { get; }

        IOptionPackageDirectory UserTechDirectory { get; }

        string Version { get; set; }

        string VersionAppendix { get; set; }

        IOptionPackageDirectory WorkVisualDirectory { get; }

        IOptionPackageDirectory WorkVisualExtraFilesDirectory { get; }

        string Contact { get; set; }

        string Creator { get; set; }

        /// <summary>
        /// SchemaVersion is read-only here, unlike Version and SupportedKrcVersion.
        /// </summary>
        string SchemaVersion { get; }

        string SupportedKrcVersion { get; set; }

        /// <summary>
        /// Looks up a package file by absolute disk path. IOptionPackageDirectory has a method of
        /// the same name that takes a relative path.
        /// </summary>
        IOptionPackageFile GetFileByPathOnDisk(string absolutePath);

        /// <summary>
        /// Each Get...IniPath method returns one ini path as a string: reinstall, setup, uninstall
        /// setup, update and master setup.
        /// </summary>
        string GetReinstallIniPath();

        string GetSetupIniPath();

        Template GetTemplate(IOptionPackageDirectory optionPackageDirectory);

        string GetUninstallSetupIniPath();

        string GetUpdateIniPath();

        string GetMasterSetupIniPath();

        void SetKopFileInformation(KopFileTool tool, string version);

        void UpdateVersionAndSupportedKrcVersion();
    }
}
