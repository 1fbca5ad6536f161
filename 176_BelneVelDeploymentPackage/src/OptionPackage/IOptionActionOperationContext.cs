using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.Logging;
using BelneVel.DeploymentPackage.OptionPackage.Actions;
using BelneVel.DeploymentPackage.OptionPackage.Actions.BackupSystemForCompensate;
using BelneVel.DeploymentPackage.OptionPackage.Common;
using BelneVel.DeploymentPackage.OptionPackage.UserFiles;
using BelneVel.DeploymentPackage.OptionPackage.KopConfiguration;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Defines the interface to the operation context of a option package data context.
    /// </summary>
    public interface IOptionActionOperationContext
    {
        /// <summary>
        /// Gets teh controller option registry access
        /// </summary>
        IControllerOptionRegistryAccess ControllerOptionRegistryAccess { get; }

        /// <summary>
        /// Gets the hierarchy walker
        /// </summary>
        IDependencyHierarchyWalker DependencyHierarchyWalker { get; }

        /// <summary>
        /// Gets the file history manager
        /// </summary>
        IFileHistoryManager FileHistoryManager { get; }

        /// <summary>
        /// Gets the file manipulation history manager
        /// </summary>
        IFileManipulationHistoryManager FileManipulationHistoryManager { get; }

        /// <summary>
        /// Gets the kop configuration
        /// </summary>
        IKopConfigurationAccess KopConfigurationAccess { get; }

        /// <summary>
        /// Gets the landalia cpc checker
        /// </summary>
        ILandaliaCpcChecker LandaliaCpcChecker { get; }

        /// <summary>
        /// Gets the process starter
        /// </summary>
        IProcessStarter ProcessStarter { get; }

        /// <summary>
        /// Gets the option file delete provider.
        /// </summary>
        IOptionFileDeleteProvider OptionFileDeleteProvider { get; }

        /// <summary>
        /// Gets the option file manipulation service.
        /// </summary>
        IOptionFileManipulationService OptionFileManipulationService { get; }

        /// <summary>
        /// Gets the option installation logger.
        /// </summary>
        IOptionInstallationLoggerFactory OptionInstallationLoggerFactory { get; }

        /// <summary>
        /// Gets or sets the package element action handler.
        /// </summary>
        IPackageElementActionHandler PackageElementActionHandler { get; set; }

        /// <summary>
        /// Gets the RegistrySetupOptionMarker instance.
        /// </summary>
        IRegistrySetupOptionMarker RegistrySetupOptionMarker { get; }

        /// <summary>
        /// Gets the target locators
        /// </summary>
        ITargetFileResolver TargetFileResolver { get; }

        /// <summary>
        /// Gets the kop user files handling action factory.
        /// </summary>
        IUserFilesHandlingActionFactory UserFilesHandlingActionFactory { get; }

        /// <summary>
        /// Gets the kop user tech handling action factory.
        /// </summary>
        IUserTechHandlingActionFactory UserTechHandlingActionFactory { get; }

        /// <summary>
        /// Gets the <see cref="IWindowsInstallerStarter"/> instance.
        /// </summary>
        IWindowsInstallerStarter WindowsInstallerStarter { get; }

        /// <summary>
        /// Gets the <see cref="IFileSystemAccess"/> instance.
        /// </summary>
        IFileSystemAccess FileSystemAccess { get; }

        /// <summary>
        /// Creates a new instance of <see cref="ICompensateBackupManager"/>.
        /// </summary>
        /// <param name="logger">The option installation logger.</param>
        /// <returns>A <see cref="ICompensateBackupManager"/> instance.</returns>
        ICompensateBackupManager CreateCompensateBackupManager(IOptionInstallationLogger logger);

        /// <summary>
        /// Creates a new instance of <see cref="IKrcOptionModifiedFilesProvider"/>
        /// </summary>
        /// <param name="deviceController">The <see cref="IDeviceController"/> instance.</param>
        /// <param name="logger">The <see cref="IOptionInstallationLogger"/> instance</param>
        /// <returns>Returns a new instance of <see cref="IKrcOptionModifiedFilesProvider"/></returns>
        IKrcOptionModifiedFilesProvider CreateKrcOptionModifiedFilesProvider(IDeviceController deviceController, IOptionInstallationLogger logger);

        /// <summary>
        /// Create a new instance of <see cref="IUserFilesHistoryDataAccess"/>.
        /// </summary>
        /// <param name="logger">The <see cref="IOptionInstallationLogger"/> instance.</param>
        /// <returns>A <see cref="IUserFilesHistoryDataAccess"/> instance.</returns>
        IUserFilesHistoryDataAccess CreateUserFilesHistoryDataAccess(IOptionInstallationLogger logger);

        /// <summary>
        /// Creates a new instance of <see cref="IUserFilesHistoryManager"/>.
        /// </summary>
        /// <param name="userfilesHistoryDataAccess">The <see cref="IUserFilesHistoryDataAccess"/> instance.</param>
        /// <returns>A <see cref="IUserFilesHistoryManager"/> instance.</returns>
        IUserFilesHistoryManager CreateUserFilesHistoryManager(IUserFilesHistoryDataAccess userfilesHistoryDataAccess);
    }
}
