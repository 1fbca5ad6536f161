using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Atoms.Device;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.ComRegistry;
using BelneVel.DeploymentPackage.OptionPackage.ExternalTools;
using BelneVel.DeploymentPackage.OptionPackage.KopConfiguration;
using BelneVel.DeploymentPackage.OptionPackage.Templates;
using BelneVel.DeploymentPackage.OptionPackage.UserFiles;


namespace BelneVel.DeploymentPackage.Installer
{
    /// <summary>
    /// File container for a single option package, with option metadata, tools and configuration.
    /// </summary>
    public interface IKopFileContainer : IFileContainer, IDisposable
    {

        COMRegistryConfiguration ComRegistryConfiguration { get; }

        IList<ExternalToolMetaData> ExternalTools { get; }

        /// <summary>
        /// Gets the installation action of the KOP.
        /// </summary>
        /// <value>
        /// The installation action.
        /// </value>
        InstallationAction InstallationAction { get; }

        IOptionDescription InstalledOption { get; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="SolutionContainer"/> contains an option.
        /// </summary>
        InstructionOperationType InstructionOperationType { get; }

        /// <summary>
        /// Gets the kop configuration container.
        /// </summary>
        /// <value>
        /// The kop configuration container.
        /// </value>
        KopConfigurationContainer KopConfigurationContainer { get; }

        /// <summary>
        /// Gets the option.
        /// </summary>
        /// <value>
        /// The option.
        /// </value>
        IOptionDescription Option { get; }

        /// <summary>
        /// Dependency depth set by ApplyDependencyLevel. It is only meaningful after that call.
        /// </summary>
        int OptionDependencyLevel { get; }

        /// <summary>
        /// Gets the name of the option.
        /// </summary>
        string OptionName { get; }

        /// <summary>
        /// Target directory for this option's installed files.
        /// </summary>
        string OptionPackageInstallationPath { get; }

        /// <summary>
        /// Gets the option version.
        /// </summary>
        System.Version OptionVersion { get; }

        IList<UserFilesConfiguration> UserFilesConfigurations { get; }
        string VersionAppendix { get; }

        /// <summary>
        /// Applies the dependency level.
        /// </summary>
        void ApplyDependencyLevel(IEnumerable<IOptionDescription> optionsAgainstWhichApplyDependency, IDeviceController deviceController);

        /// <summary>
        /// Directory in which the given external tool is executed.
        /// </summary>
        string GetExecutionDirectory(ExternalToolMetaData externalTool);

        /// <summary>
        /// Gets the files of the kop files which contain in the given folder
        /// </summary>
        IEnumerable<FileElementInfo> GetFiles(KopFileType kopFileType);

        /// <summary>
        /// Only files matching the given expressions are returned.
        /// </summary>
        IEnumerable<FileElementInfo> GetFiles(KopFileType kopFileType, params Regex[] regularExpressions);

        /// <summary>
        /// Gets the option meta data.
        /// </summary>
        /// <returns></returns>
        OptionData GetMetadata();

        string GetRelativeSourcePath(FileElementInfo file);

        IEnumerable<TemplateInstallationMetadata> GetTemplates();

        bool HasFiles(KopFileType kopFileType, params Regex[] regularExpressions);
    }
}
