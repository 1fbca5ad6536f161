using System;

using JetBrains.Annotations;

using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.Logging;
using BelneVel.DeploymentPackage.OptionPackage.Actions;
using BelneVel.DeploymentPackage.OptionPackage.Actions.BackupSystemForCompensate;
using BelneVel.DeploymentPackage.OptionPackage.Common;
using BelneVel.DeploymentPackage.OptionPackage.KopConfiguration;
using BelneVel.DeploymentPackage.OptionPackage.UserFiles;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Class to contain all objects that are necessary to install an Option.
    /// </summary>
    public class OptionActionOperationContext : IOptionActionOperationContext
    {
        #region Public Types and Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionActionOperationContext"/> class. 
        /// </summary>
        /// <param name="controllerOptionRegistryAccess">
        /// The controller option registry access.
        /// </param>
        /// <param name="optionFileManipulationService">
        /// The option file manipulation service.
        /// </param>
        /// <param name="landaliaCpcChecker">
        /// The check CPC checker - checks CPC status of files.
        /// </param>
        /// <param name="fileManipulationHistoryManager">
        /// IFileManipulationHistoryManager instance.
        /// </param>
        /// <param name="kopConfigurationAccess">
        /// IKopConfigurationAccess instance.
        /// </param>
        /// <param name="fileHistoryManager">
        /// IFileHistoryManager instance.
        /// </param>
        /// <param name="optionFileDeleteProvider">
        /// OptionFileDeleteProvider instance
        /// </param>
        /// <param name="targetFileResolver">
        /// TargetFileResolver instance
        /// </param>
        /// <param name="userFilesHandlingActionFactory">
        ///  Action factory for UserFiles actions
        /// </param>
        /// <param name="registrySetupOptionMarker">
        /// marks an option as RegistrySetupRelated
        /// </param>
        /// <param name="userTechHandlingActionFactory">
        /// The userTech Handling Action Factory
        /// </param>
        /// <param name="optionInstallationLoggerFactory">
        /// The optionInstallationLoggerFactory
        /// </param>
        /// <param name="dependencyHierarchyWalker">
        /// The the dependencyHierarchyWalker
        /// </param>
        /// <param name="windowsInstallerStarter">
        /// The windowsInstallerStarter
        /// </param>
        /// <param name="processStarter">
        /// The ProcessStarter
        /// </param>
        /// <param name="fileSystemAccess">
        /// The IFileSystemAccess
        /// </param>
        public OptionActionOperationContext(
            [NotNull] IControllerOptionRegistryAccess controllerOptionRegistryAccess,
            [NotNull] IOptionFileManipulationService optionFileManipulationService,
            [NotNull] ILandaliaCpcChecker landaliaCpcChecker,
            [NotNull] IFileManipulationHistoryManager fileManipulationHistoryManager,
            [NotNull] IFileHistoryManager fileHistoryManager,
            [NotNull] IKopConfigurationAccess kopConfigurationAccess,
            [NotNull] ITargetFileResolver targetFileResolver,
            [NotNull] IOptionFileDeleteProvider optionFileDeleteProvider,
            [NotNull] IUserFilesHandlingActionFactory userFilesHandlingActionFactory,
            [NotNull] IUserTechHandlingActionFactory userTechHandlingActionFactory,
            [NotNull] IRegistrySetupOptionMarker registrySetupOptionMarker,
            [NotNull] IOptionInstallationLoggerFactory optionInstallationLoggerFactory,
            [NotNull] IDependencyHierarchyWalker dependencyHierarchyWalker,
            [NotNull] IWindowsInstallerStarter windowsInstallerStarter,
            [NotNull] IProcessStarter processStarter,
            [NotNull] IFileSystemAccess fileSystemAccess)
        {
            // Every service is checked before any property is assigned, so a null argument throws
            // ArgumentNullException and no half-filled context is ever built.
            if (optionInstallationLoggerFactory == null)
            {
                throw new ArgumentNullException("optionInstallationLoggerFactory");
            }

            if (controllerOptionRegistryAccess == null)
            {
                throw new ArgumentNullException("controllerOptionRegistryAccess");
            }

            if (optionFileManipulationService == null)
            {
                throw new ArgumentNullException("optionFileManipulationService");
            }

            if (landaliaCpcChecker == null)
            {
                throw new ArgumentNullException("landaliaCpcChecker");
            }

            if (fileManipulationHistoryManager == null)
            {
                throw new ArgumentNullException("fileManipulationHistoryManager");
            }

            if (kopConfigurationAccess == null)
            {
                throw new ArgumentNullException("kopConfigurationAccess");
            }

            if (fileHistoryManager == null)
            {
                throw new ArgumentNullException("fileHistoryManager");
            }

            if (optionFileDeleteProvider == null)
            {
                throw new ArgumentNullException("optionFileDeleteProvider");
            }

            if (targetFileResolver == null)
            {
                throw new ArgumentNullException("targetFileResolver");
            }

            if (userFilesHandlingActionFactory == null)
            {
                throw new ArgumentNullException("userFilesHandlingActionFactory");
            }

            if (registrySetupOptionMarker == null)
            {
                throw new ArgumentNullException("registrySetupOptionMarker");
            }

            if (userTechHandlingActionFactory == null)
            {
                throw new ArgumentNullException("userTechHandlingActionFactory");
            }

            if (dependencyHierarchyWalker == null)
            {
                throw new ArgumentNullException("dependencyHierarchyWalker");
            }

            if (windowsInstallerStarter == null)
            {
                throw new ArgumentNullException("windowsInstallerStarter");
            }

            if (processStarter == null)
            {
                throw new ArgumentNullException("processStarter");
            }

            if (fileSystemAccess == null)
            {
                throw new ArgumentNullException("fileSystemAccess");
            }

            // After this point every get-only service property is non-null for the life of the
            // context; the private setters are only used here.
            OptionInstallationLoggerFactory = optionInstallationLoggerFactory;
            ControllerOptionRegistryAccess = controllerOptionRegistryAccess;
            OptionFileManipulationService = optionFileManipulationService;
            LandaliaCpcChecker = landaliaCpcChecker;
            FileManipulationHistoryManager = fileManipulationHistoryManager;
            KopConfigurationAccess = kopConfigurationAccess;
            FileHistoryManager = fileHistoryManager;
            OptionFileDeleteProvider = optionFileDeleteProvider;
            TargetFileResolver = targetFileResolver;
            UserFilesHandlingActionFactory = userFilesHandlingActionFactory;
            UserTechHandlingActionFactory = userTechHandlingActionFactory;
            RegistrySetupOptionMarker = registrySetupOptionMarker;
            DependencyHierarchyWalker = dependencyHierarchyWalker;
            WindowsInstallerStarter = windowsInstallerStarter;
            ProcessStarter = processStarter;
            FileSystemAccess = fileSystemAccess;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the OptionFileDeleteProvider.
        /// </summary>
        public IOptionFileDeleteProvider OptionFileDeleteProvider { get; private set; }

        /// <summary>
        /// Gets the TargetFileResolver.
        /// </summary>
        public ITargetFileResolver TargetFileResolver { get; private set; }

        /// <summary>
        /// Gets the file manipulation history manager.
        /// </summary>
        public IFileManipulationHistoryManager FileManipulationHistoryManager { get; private set; }

        /// <summary>
        /// Gets the option file manipulation service.
        /// </summary>
        public IOptionFileManipulationService OptionFileManipulationService { get; private set; }

        /// <summary>
        /// Gets the CPC checker - checks CPC status of files.
        /// </summary>
        public ILandaliaCpcChecker LandaliaCpcChecker { get; private set; }

        /// <summary>
        /// Gets the controller option registry access object.
        /// </summary>
        public IControllerOptionRegistryAccess ControllerOptionRegistryAccess { get; private set; }

        /// <summary>
        /// Gets the package element action handler.
        /// </summary>
        public IPackageElementActionHandler PackageElementActionHandler { get; set; }

        /// <summary>
        /// Gets the KOP configuration access.
        /// </summary>
        public IKopConfigurationAccess KopConfigurationAccess { get; private set; }

        /// <summary>
        /// Gets the file history manager.
        /// </summary>
        public IFileHistoryManager FileHistoryManager { get; private set; }

        /// <summary>
        /// Gets the UserFiles handling action factory.
        /// </summary>
        public IUserFilesHandlingActionFactory UserFilesHandlingActionFactory { get; private set; }

        /// <summary>
        /// Gets the marker for RegistrySetupOption feature
        /// </summary>
        public IRegistrySetupOptionMarker RegistrySetupOptionMarker { get; private set; }

        /// <summary>
        /// Gets the UserTech handling action factory.
        /// </summary>
        public IUserTechHandlingActionFactory UserTechHandlingActionFactory { get; private set; }

        /// <summary>
        /// Gets the option installation logger factory.
        /// </summary>
        public IOptionInstallationLoggerFactory OptionInstallationLoggerFactory { get; private set; }

        /// <summary>
        /// Gets the Dependency Hierarchy Walker
        /// </summary>
        public IDependencyHierarchyWalker DependencyHierarchyWalker { get; private set; }

        /// <summary>
        /// Gets the Windows installer starter
        /// </summary>
        public IWindowsInstallerStarter WindowsInstallerStarter { get; private set; }

        /// <summary>
        /// Gets the ProcessStarter
        /// </summary>

        public IProcessStarter ProcessStarter { get; private set; }

        /// <summary>
        /// Gets the FileSystemAccess
        /// </summary>
        public IFileSystemAccess FileSystemAccess { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the compensate backup manager.
        /// </summary>
        /// <param name="logger">
        /// option logger instance
        /// </param>
        /// <returns>
        /// ICompensateBackupManager instance
        /// </returns>
        public ICompensateBackupManager CreateCompensateBackupManager(IOptionInstallationLogger logger)
        {
            // A new backup manager is created on each call and bound to the given logger, so
            // separate installation steps do not share backup state through this context.
            return new CompensateBackupManager(logger);
        }

        /// <summary>
        /// Creates the KRC Option modified files provider.
        /// </summary>
        /// <param name="deviceController">
        /// The <see cref="IDeviceController"/> instance.
        /// </param>
        /// <param name="logger">The logging implementation.</param>
        /// <returns>
        /// The <see cref="IKrcOptionModifiedFilesProvider"/> instance.
        /// </returns>
        public IKrcOptionModifiedFilesProvider CreateKrcOptionModifiedFilesProvider(IDeviceController deviceController, IOptionInstallationLogger logger)
        {
            // The history manager built here gets its own data access for this logger, while
            // FileManipulationHistoryManager is the shared instance passed to the constructor.
            var targetProvider = new UserFileTargetProvider();
            var historyManager = CreateUserFilesHistoryManager(CreateUserFilesHistoryDataAccess(logger));
            
            // The provider gets a fresh target provider and history manager on each call; only the
            // device controller, logger and FileManipulationHistoryManager come from outside.
            return new KrcOptionModifiedFilesProvider(targetProvider,
                historyManager,
                deviceController,
                FileManipulationHistoryManager,
                logger);
        }

        /// <summary>
        /// Creates the <see cref="IUserFilesHistoryManager"/> implementation.
        /// </summary>
        /// <param name="userfileHistoryDataAccess">The user files history data access.</param>
        /// <returns>
        /// The <see cref="IUserFilesHistoryManager"/> instance.
        /// </returns>
        public IUserFilesHistoryManager CreateUserFilesHistoryManager(IUserFilesHistoryDataAccess userfileHistoryDataAccess)
        {
            // A new manager is returned on every call; callers that need one consistent view of
            // the history should keep and reuse the returned instance.
            return new UserFilesHistoryManager(userfileHistoryDataAccess);
        }

        /// <summary>
        /// Creates the <see cref="IUserFilesHistoryDataAccess"/> instance.
        /// </summary>
        /// <param name="logger">The logger instance.</param>
        /// <returns>
        /// The <see cref="IUserFilesHistoryDataAccess"/> instance.
        /// </returns>
        public IUserFilesHistoryDataAccess CreateUserFilesHistoryDataAccess(IOptionInstallationLogger logger)
        {
            // Each call creates a new data access bound to the given logger.
            return new UserFilesHistoryDataAccess(logger);
        }
        #endregion
    }
}
