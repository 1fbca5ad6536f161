using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.Enums;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.Logging;
using JetBrains.Annotations;
using System.Collections.Generic;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Interface to access the setup configuration in the registry
    /// </summary>
    public interface IControllerOptionRegistryAccess
    {
        /// <summary>
        /// Tests if the option is install integrated
        /// </summary>
        /// <param name="optionName">The option name to test</param>
        /// <returns>true if the option is integrated installed</returns>
        bool IsOptionIntegratedInstalled(string optionName);

        /// <summary>
        /// Tests if the option is marked for uninstall
        /// </summary>
        /// <param name="optionName">The option name to test</param>
        /// <returns>true if the option is marked for uninstall</returns>
        bool IsOptionPreparedForUninstall(string optionName);

        /// <summary>
        /// Registers the kfd folders of an option for integrated installation
        /// </summary>
        /// <param name="optionName">The option name</param>
        /// <param name="logger">A <see cref="IOptionInstallationLogger" /> instance</param>
        void RegisterKfdFolder(string optionName, IOptionInstallationLogger logger);

        /// <summary>
        /// Registers an option
        /// </summary>
        /// <param name="option">The option to register</param>
        /// <param name="versionAppendix">Version appendix of the sub version</param>
        /// <param name="projectOptions">Opions of the project</param>
        /// <param name="dependencyHierarchyWalker">The dependency hierarchy walker</param>
        /// <param name="controllerType">The target controller type</param>
        /// <param name="firmwareVersion">The firmware version</param> 
        /// <param name="logger">A <see cref="IOptionInstallationLogger" /> instance</param> 
        /// <param name="metadata">The option metadata</param>
        void RegisterOption([NotNull] IOptionDescription option, string versionAppendix, IList<IOptionDescription> projectOptions, IDependencyHierarchyWalker dependencyHierarchyWalker, ControllerType controllerType, System.Version firmwareVersion, [NotNull] IOptionInstallationLogger logger, OptionData metadata);

        /// <summary>
        /// Registers an action which will be executed after the next user logon.
        /// </summary>
        /// <param name="registrySetupOptionMarker"><see cref="IRegistrySetupOptionMarker"/></param>
        /// <param name="batchFilePath">Path to batch file to execute</param>
        /// <param name="projectName">Name of the project for which the option should be activated</param>
        /// <param name="historyRestoreType">Setes the use options history variable</param>
        /// <returns>Returns true, if the action was registered, false otherwise.</returns>
        bool RegisterRunOnceAction(IRegistrySetupOptionMarker registrySetupOptionMarker, string batchFilePath, string projectName, HistoryRestoreType historyRestoreType);

        /// <summary>
        /// Removes the option registration key from UninstallPrepared in the options registry branch.
        /// </summary>
        /// <param name="optionName">The options name</param>
        void RemoveUninstallPreparedRegistryValue(string optionName);

        /// <summary>
        /// Unregisters the kfd folders of an option from integrated installation
        /// </summary>
        /// <param name="optionName">The option name</param>
        /// <param name="logger">A <see cref="IOptionInstallationLogger" /> instance</param>
        void UnregisterKfdFolder(string optionName, IOptionInstallationLogger logger);

        /// <summary>
        /// Unregisters an option
        /// </summary>
        /// <param name="optionName">The option to unregister</param>
        /// <param name="logger">A <see cref="IOptionInstallationLogger" /> instance</param>
        void UnregisterOption(string optionName, [NotNull] IOptionInstallationLogger logger);

        /// <summary>
        /// Unregisters a batch file for an option action, that must be executed after the next reboot
        /// </summary>
        /// <param name="registrySetupOptionMarker"><see cref="IRegistrySetupOptionMarker"/></param>
        /// <returns>Returns true, if the action was unregistered, false otherwise.</returns>
        bool UnregisterRunOnceAction([NotNull] IRegistrySetupOptionMarker registrySetupOptionMarker);
    }
}
