using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.Enums;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.Common.Configuration;
using BelneVel.Contracts;
using BelneVel.Contracts.Deployment;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Properties;
using BelneVel.DeploymentPackage.Installer.ExternalTools;
using BelneVel.DeploymentPackage.Installer.Helper;
using BelneVel.DeploymentPackage.Installer.Implementation;
using BelneVel.DeploymentPackage.Logging;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.Actions;
using BelneVel.DeploymentPackage.OptionPackage.CatalogAccess;
using BelneVel.DeploymentPackage.OptionPackage.ProjectInstallation;
using BelneVel.DeploymentPackage.Properties;
using InstallationAction = BelneVel.DeploymentPackage.OptionPackage.InstallationAction;
using PackageElementInfo = BelneVel.DeploymentPackage.Installer.PackageElementInfo;
using IDeviceController = BelneVel.Atoms.Device.IDeviceController;

namespace BelneVel.DeploymentPackage.Installer
{
	/// <summary>
	/// Basic implementation of the <see cref="IProjectInstaller"/> interface.
	/// </summary>
	/// <remarks>
	/// This implementation treats the project package as an content container.
	/// The package will be opened as read only project. 
	/// The content will be used to modify a writeable project.
	/// The installer protocol all modifications and is able to make backups of existing project files.
	/// </remarks>
	public class PackageInstaller : LandaliaInstaller<ProjectInfo>, IProjectInstaller
	{
		/// <summary>
		/// Gets ErrorNumber for PackageInstaller.
		/// </summary>
		public static readonly int PackageInstallerErrorNumber = 50;

		/// <summary>
		/// This version will be stored into the WorkVisual metadata for compatibility checks.
		/// </summary>
		/// <remarks>
		/// It should be increased only if necessary, i.e. in case the internal package
		/// or the content changes in a way that is not compatible to former versions.
		/// </remarks>
		private static readonly System.Version RequiredMinimumWorkVisualVersion = new System.Version(4, 0, 14);

		private readonly IPackageElementActionHandler packageElementActionHandler;
		private readonly IOptionActionHandler optionActionHandler;
		private readonly IOptionPackageAccess optionPackageAccess;
		private readonly IPlatformInformationParser platformInformationParser;
		private readonly IRegistrySetupOptionMarker registrySetupOptionMarker;
		private readonly ITargetFileResolver targetFileResolver;
		private readonly IKrcOptionProjectInstaller krcOptionProjectInstaller;

		private readonly ISolutionContainerFactory solutionContainerFactory;
		private readonly IKopFileContainerFactory kopFileContainerFactory;
		private readonly IKopFileCompatibilityChecker kopFileCompatibilityChecker;

		private readonly IWorkVisualRegistryKeyHelperFactory workVisualRegistryKeyHelperFactory;

		private readonly IExternalToolInstaller externalToolInstaller;

		private IServiceProvider serviceProvider;

		/// <summary>
		/// Initializes a new instance of the <see cref="PackageInstaller"/> class.
		/// </summary>
		/// <param name="deviceInfo">Information of the device</param>
		/// <param name="isKrcRunning">A value indicating whether KRC is running or not.</param>
		/// <param name="installationSource">Installation source</param>
		/// <param name="packageElementActionHandler"><see cref="IPackageElementActionHandler"/> for reading the actions of the package.</param>
		/// <param name="globalActionHandler"><see cref="IGlobalActionHandler"/> to use during installation.</param>
		/// <param name="optionActionHandler"><see cref="IOptionActionHandler"/> to use during installation.</param>
		/// <param name="kopFileContainerFactory">Used for create new or base project file container.</param>
		/// <param name="kopFileCompatibilityChecker">Used for option installation. Checks the compatibility of options.</param>
		/// <param name="optionPackageAccess">Used for option installation. Implementation accesses folder of options.</param>
		/// <param name="krcOptionProjectInstaller">Used for option installation. Implementation installs and deletes options in project.</param>
		/// <param name="platformInformationParser">Used for option installation. Implementation parses information about PLC required by option installation.</param>
		/// <param name="registrySetupOptionMarker">Marks required PLC functions for option installation in the machine registry</param>
		/// <param name="targetFileResolver">Used for option installation. Implementation resolves destination file path of an option element.</param>
		/// <param name="workVisualRegistryKeyHelperFactory"><see cref="IWorkVisualRegistryKeyHelperFactory"/> to use to get Registry Key string to find WorkVisual location</param>
		/// <param name="solutionContainerFactory"><see cref="ISolutionContainerFactory"/> to use.</param>
		/// <param name="externalToolInstaller"><see cref="IExternalToolInstaller"/> to use.</param>
		internal PackageInstaller(
			FullDeviceInfo deviceInfo,
			bool isKrcRunning,
			InstallationSource installationSource,
			[NotNull] IPackageElementActionHandler packageElementActionHandler,
			[NotNull] IGlobalActionHandler globalActionHandler,
			[NotNull] IOptionActionHandler optionActionHandler,
			[NotNull] IKrcOptionProjectInstaller krcOptionProjectInstaller,
			[NotNull] ISolutionContainerFactory solutionContainerFactory,
			[NotNull] IKopFileContainerFactory kopFileContainerFactory,
			[NotNull] IKopFileCompatibilityChecker kopFileCompatibilityChecker,
			[NotNull] IOptionPackageAccess optionPackageAccess,
			[NotNull] IPlatformInformationParser platformInformationParser,
			[NotNull] IRegistrySetupOptionMarker registrySetupOptionMarker,
			[NotNull] ITargetFileResolver targetFileResolver,
			[NotNull] IWorkVisualRegistryKeyHelperFactory workVisualRegistryKeyHelperFactory,
			[NotNull] IExternalToolInstaller externalToolInstaller)
			: base(globalActionHandler, new ProjectInstallationSession(deviceInfo, isKrcRunning, installationSource))
		{
			if (packageElementActionHandler == null)
			{
				throw new ArgumentNullException("packageElementActionHandler");
			}

			if (globalActionHandler == null)
			{
				throw new ArgumentNullException("globalActionHandler");
			}

			if (optionActionHandler == null)
			{
				throw new ArgumentNullException("optionActionHandler");
			}

			if (krcOptionProjectInstaller == null)
			{
				throw new ArgumentNullException("krcOptionProjectInstaller");
			}

			if (kopFileContainerFactory == null)
			{
				throw new ArgumentNullException("kopFileContainerFactory");
			}

			if (kopFileCompatibilityChecker == null)
			{
				throw new ArgumentNullException("kopFileCompatibilityChecker");
			}

			if (optionPackageAccess == null)
			{
				throw new ArgumentNullException("optionPackageAccess");
			}

			if (platformInformationParser == null)
			{
				throw new ArgumentNullException("platformInformationParser");
			}

			if (registrySetupOptionMarker == null)
			{
				throw new ArgumentNullException("registrySetupOptionMarker");
			}

			if (targetFileResolver == null)
			{
				throw new ArgumentNullException("targetFileResolver");
			}

			if (workVisualRegistryKeyHelperFactory == null)
			{
				throw new ArgumentNullException("workVisualRegistryKeyHelperFactory");
			}

			if (externalToolInstaller == null)
			{
				throw new ArgumentNullException("externalToolInstaller");
			}

			this.packageElementActionHandler = packageElementActionHandler;
			this.optionActionHandler = optionActionHandler;
			this.krcOptionProjectInstaller = krcOptionProjectInstaller;
			this.optionPackageAccess = optionPackageAccess;
			this.platformInformationParser = platformInformationParser;
			this.registrySetupOptionMarker = registrySetupOptionMarker;
			this.targetFileResolver = targetFileResolver;
			this.solutionContainerFactory = solutionContainerFactory;
			this.kopFileContainerFactory = kopFileContainerFactory;
			this.kopFileCompatibilityChecker = kopFileCompatibilityChecker;
			// The option context shares this installer's element action handler.
			this.optionActionHandler.OptionActionOperationContext.PackageElementActionHandler = packageElementActionHandler;
			this.workVisualRegistryKeyHelperFactory = workVisualRegistryKeyHelperFactory;
			this.externalToolInstaller = externalToolInstaller;
		}

		/// <summary>
		/// Finalizes an instance of the <see cref="PackageInstaller"/> class.
		/// </summary>
		~PackageInstaller()
		{
			Dispose(false);
		}

		/// <summary>
		/// Gets or sets the service providing services of the host infrastructure.
		/// </summary>
		public IServiceProvider ServiceProvider
		{
			get
			{
				return this.serviceProvider;
			}

			set
			{
				this.serviceProvider = value;
				// Set service provider for ProjectAccess
				ProjectAccess.SetServiceProvider(this.serviceProvider);
			}
		}

		private ProjectInstallationSession Session
		{
			get
			{
				return (ProjectInstallationSession)InstallationSession;
			}
		}

		/// <summary>
		/// Activate the project for using at next KRC start.
		/// </summary>
		/// <remarks>
		/// The changes will be committed (saved) after all projects been prepared.
		/// </remarks>
		public void Activate()
		{
			Complete();
		}

		/// <summary>
		/// Commit the modification of this installation.
		/// </summary>
		public void Commit()
		{
			lock (this)
			{
				// The package file is deleted only after a completed installation, and never while
				// activation still waits for a reboot with KRC running, since the package is not
				// active yet.
				if (this.CurrentState == InstallationState.Completed && this.Session.PackagePath != null)
				{
					// Remove the package after activation of the depoloyment and not as early as at the end of "OnEndExecution"
					// so the package will only be removed if it is really active
					if (!(this.Session.RebootRequestedBeforeActivation && this.Session.IsKrcRunning))
					{
						PackageInstallationLogger.WriteInfo("Committing: Removing package '{0}'.", 4, this.Session.PackagePath);
						FileExtended.DeleteIfExisting(this.Session.PackagePath);
					}
				}

				PackageInstallationLogger.WriteInfo("Committed: {0}.", 4, this.CurrentState);
			}
		}

		/// <summary>
		/// Installs the project for the specified project.
		/// </summary>
		/// <param name="projectInfo"><see cref="ProjectInfo"/> object to install to.</param>
		public void Install(ProjectInfo projectInfo)
		{
			this.Execute(projectInfo);
		}

		internal IEnumerable<OptionData> GetOptionsToDeleteFromActiveProject(IEnumerable<OptionData> markedOptionsToDelete, IEnumerable<IOptionDescription> optionsInProject)
		{
			// Get option identifiers out of object stores
			var optionsInProjectToActivate = optionsInProject.ToList();

			// Join markedOptionsToDelete and projectOptions by name 
			markedOptionsToDelete = markedOptionsToDelete.Where(markedOption =>
				optionsInProjectToActivate.Any(optionInProject => optionInProject.Identifier == markedOption.Name));

			return markedOptionsToDelete;
		}

		/// <summary>
		/// Add installation actions.
		/// </summary>
		protected override void AddActions()
		{
			// Build a list of modifications containing the modified files
			// (added, changed, removed)
			var progressEventArgs = new InstallerProgressEventArgs(10, Resources.BuildModificationsList, ProgressKey.CreatingListOfModifications);
			this.OnProgressRaised(this, progressEventArgs);

			IList<PackageElementInfo> list = this.Session.NewFileContainer.GetFileList(true).Select(this.NormalizePath).ToList();
			if (this.Session.MergeWithBase && this.Session.BaseFileContainer != null)
			{
				var baseList = this.Session.BaseFileContainer.GetFileList(false).Select(this.NormalizePath).ToList();
				list = PackageElementListHelper.Union(list, baseList);
			}

			// Create global registry change actions for new and obsolete files
			this.packageElementActionHandler.AddActionsToChildren(list, this.Session.Actions, true, true, this.Session, null, false);
			this.AddOptionActions();
		}

		/// <summary>
		/// Add global installation actions.
		/// </summary>
		/// <param name="globalActionHandler">A <see cref="IGlobalActionHandler"/> with information about handling global installation actions. It is not used.</param>
		protected override void AddGlobalActions(IGlobalActionHandler globalActionHandler)
		{
			GlobalActionHandler.CreateGlobalActions(this.Session);
			GlobalActionHandler.VerifySession(this.Session);
		}

		/// <summary>
		/// Add modifications to the installation.
		/// </summary>
		protected override void AddModifications()
		{
			// Create the registration modifications.
			foreach (InstallAction action in this.Session.Actions)
			{
				ModificationBuilder.AddModification(action, this.Session.Modifications);
			}

			foreach (PostAction post in this.Session.PostActions)
			{
				ModificationBuilder.AddModification(post, this.Session.Modifications);
			}

			this.Session.ModificationsIncluded = true;
		}

		/// <summary>
		/// Overriden. Dispose the managed and/or unmanaged resources that are used by this instance.
		/// </summary>
		/// <param name="disposing">A boolean indicating whether this instance is disposing (true) or finalizing (false)</param>
		protected override void Dispose(bool disposing)
		{
			if (this.IsDisposed)
			{
				return;
			}

			try
			{
				// variable for deletion after release of file handle in base
				string backupProjectFile = null;

				// Unpacked content and the backup folder are deleted here, after the base class
				// has given up its file handles.
				if (this.Session != null)
				{
					//delete all unpacked content, done after release of file handles
					DeletePath(this.Session.SourcePath);
					this.DeleteBackupPath();

					if (this.Session.GetProjectInfo<ProjectInfo>() != null)
					{
						// The "@Backup.wvs" path is computed before base.Dispose, but the file
						// itself is deleted after it.
						var projectPath = Path.GetDirectoryName(ProjectAccess.Instance.GetProjectPath(this.Session.GetProjectInfo<ProjectInfo>()));
						if (!string.IsNullOrEmpty(projectPath))
						{
							backupProjectFile = Path.Combine(projectPath, "@Backup.wvs");
						}
					}
				}

				// delete the backup project file "@Backup.wvs"
				if (backupProjectFile != null)
				{
					try
					{
						FileExtended.DeleteIfExisting(backupProjectFile);
					}
					catch (Exception e)
					{
						// A failing delete only gets logged so disposal still reaches
						// base.Dispose.
						DebugLogger.WriteError(e, string.Format(@"Cannot remove backup file while disposing PackageInstaller '{0}': {1}", backupProjectFile,  e.Message));
					}
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Finalize <see cref="OnEndExecution(ProjectInfo, IInstallationSession, bool)"/> and <see cref="LandaliaInstaller{ProjectInfo}.OnEndRollback(InstallationState)"/>
		/// </summary>
		protected override void OnEndComplete()
		{
			// If activation is deferred to a reboot while KRC runs, the file containers are closed
			// first so the project file can be replaced, and then the previous project is
			// restored.
			if (this.Session.RebootRequestedBeforeActivation && this.Session.IsKrcRunning)
			{
				this.Session.CloseAllFileContainers();
				this.RestoreCurrentProject();
			}
		}

		/// <summary>
		/// Finalize the completion of an execution, i.e. on <see cref="IInstaller.Complete"/>.
		/// </summary>
		/// <param name="projectInfo">Project to end the execution in.</param>
		/// <param name="installationSession">An <see cref="IInstallationSession"/> object the installation source can store data related to the installation.</param>
		/// <param name="errorOccurred">true if an error ocurred since <see cref="OnStartExecution(ProjectInfo)"/> was called, otherwise false.</param>
		protected override void OnEndExecution(ProjectInfo projectInfo, IInstallationSession installationSession, bool errorOccurred)
		{
			try
			{
				// On an error nothing is activated, but the finally block still cleans up.
				if (errorOccurred)
				{
					return;
				}

				// make sure the timestamps of the project and all included files in the archive overwrite
				projectInfo.ActivationDate = this.Session.NewFileContainer.SetActivationDate();
				// The current project is set in the registry before the object store is finalized
				// and property pages are saved.
				this.SetCurrentProject(projectInfo);

				this.FinalizeObjectStoreOfActivatingProject();

				this.FinalizingActionsOnProjectChange();
				GlobalActionHandler.HandleInstallationNotifications(this.Session);

				this.optionActionHandler.OptionInstallationLoggerFactory.GetAllOptionInstallationLoggerInstances().Log(LoggingCategory.Info, "*** End execution");
				this.optionActionHandler.OptionInstallationLoggerFactory.CloseAllLogFileStreams();
				this.optionActionHandler.OptionInstallationLoggerFactory.ClearAdditionalLogActions();
			}
			catch (Exception)
			{
				// The installer is put into an error state before the exception is rethrown,
				// unless it is already disposed.
				if (!this.IsDisposed)
				{
					// put installer in an error state (will call OnInstallationAborted)
					this.OnInstallationAborted();
				}

				throw;
			}
			finally
			{
				var session = installationSession as ProjectInstallationSession;

				if (!this.IsDisposed && session != null)
				{
					// value will be read in optionActionHandler.IsRebootNeeded during installation procedure 
					// if KRC is running. For following installation procedures delete it now with no exception.
					if (!session.RebootRequestedBeforeActivation)
					{
						this.registrySetupOptionMarker.DeleteUseOptionsHistory();
					}

					// Cleanup file containers
					session.CloseAllFileContainers();
				}
			}
		}

		/// <summary>
		/// Finalize the preparation of an installation process, i.e. on <see cref="IInstaller.Prepare"/>.
		/// </summary>
		/// <param name="projectInfo">Project to end the execution in.</param>
		protected override void OnEndPreparation(ProjectInfo projectInfo)
		{
			//write header and options to installer log
			this.optionActionHandler.OptionInstallationLoggerFactory.GetAllOptionInstallationLoggerInstances().Log(LoggingCategory.Info, "*** End preparation");
		}

		/// <summary>
		/// Finalize an rollback process, i.e. on <see cref="IInstaller.Rollback"/>.
		/// </summary>
		/// <param name="installationState"><see cref="InstallationState"/> the installation was in when rollback was started</param>
		protected override void OnEndRollback(InstallationState installationState)
		{
			this.Session.CloseAllFileContainers();
			// A rollback from any preparing or installing state restores the previous project;
			// after completion states the project stays as installed.
			switch (installationState)
			{
				case InstallationState.Preparing:
				case InstallationState.Prepared:
				case InstallationState.PreparationAborted:
					this.RestoreCurrentProject();
					break;
				case InstallationState.Installing:
				case InstallationState.Installed:
				case InstallationState.InstallationAborted:
					this.RestoreCurrentProject();
					break;
				case InstallationState.Completing:
				case InstallationState.Completed:
				case InstallationState.CompletionAborted:
					break;
			}

			// Delete the option installation history before cleaning up the session
			this.registrySetupOptionMarker.DeleteUseOptionsHistory();

			//write footer to installer log
			this.optionActionHandler.OptionInstallationLoggerFactory.GetAllOptionInstallationLoggerInstances().Log(LoggingCategory.Info, "*** End rollback");

			//set Option Installation Log File to null, so that each installation has own log file
			this.optionActionHandler.OptionInstallationLoggerFactory.CloseAllLogFileStreams();
			this.optionActionHandler.OptionInstallationLoggerFactory.ClearAdditionalLogActions();

			// Make sure package file won't be deleted
			this.Session.PackagePath = string.Empty;
		}

		/// <summary>
		/// Initializes the execution of an installation process, i.e. on <see cref="IInstaller.Execute(object)"/>.
		/// </summary>
		/// <param name="projectInfo">Project to initialize the execution</param>
		protected override void OnStartExecution(ProjectInfo projectInfo)
		{
			// Execution needs a new file container from preparation; without it the installer is
			// in the wrong state.
			if (this.Session.NewFileContainer == null)
			{
				throw ErrorHelper.CreateException(ExceptionSource.PackageInstaller, ErrorCode.InvalidTargetStateForInstallation, (global::BelneVel.Atoms.Device.ExternalFileManifest)null);
			}

			//write in Option Installation Log file that installation has started
			if (!this.Session.NewFileContainer.ValidateContainer(this.Session.GetProjectInfo<ProjectInfo>()))
			{
				PackageInstallationLogger.WriteError("### Failed to validate package '{0}'!", 7, this.Session.NewFileContainer.Name);
				this.OnInstallationAborted();
				throw new InvalidOperationException(ErrorMessagesResource.ErrorPackageInvalid);
			}

			this.optionActionHandler.OptionInstallationLoggerFactory.GetAllOptionInstallationLoggerInstances().Log(LoggingCategory.Info, "*** Start execution");

			try
			{
				// The registry entry for the current project is cleared before installing, so an
				// interrupted installation leaves no project marked active.
				this.ResetCurrentProject();
			}
			catch (Exception)
			{
				if (!this.IsDisposed)
				{
					// aborted preparation not allowed during installation
					this.OnInstallationAborted();
				}

				// IsDisposed is checked again because OnInstallationAborted may dispose the
				// installer.
				if (!this.IsDisposed)
				{
					this.Session.CloseAllFileContainers();
				}

				throw;
			}
		}

		/// <summary>
		/// Initializes the preparation of an installation process, i.e. on <see cref="IInstaller.Prepare"/>.
		/// </summary>
		/// <param name="projectInfo">Project to initialize the execution</param>
		/// <param name="factorySetup">A value indicating whether the installer process should be prepared as a factory setup or not.</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "All needed to backup base project")]
		protected override void OnStartPreparation(ProjectInfo projectInfo, bool factorySetup)
		{
			// The project info is stored first; CreateBackupPath and the logging below read it
			// from the session.
			this.Session.SetProjectInfo(projectInfo);
			this.Session.UserPermissionRequested = true;
			this.Session.CurrentProject = ProjectAccess.Instance.GetActiveProjectInfo();
			this.Session.Strategy = InstallerConfigurationReader.GetConfiguration(this.ServiceProvider);
			this.Session.IsFactorySetupSession = factorySetup;
			this.SetOverwriteFlags(projectInfo);
			GlobalActionHandler.CheckPrerequisites(this.Session);
			// The backup folder is deleted and created again, so files from an earlier run cannot
			// be mixed in.
			this.CreateBackupPath();

			PackageInstallationLogger.WriteInfo(
				"*** Start preparation of '{0}' path '{1}'",
				12,
				projectInfo.Name,
				projectInfo.Path);

			this.optionActionHandler.OptionInstallationLoggerFactory.AddAdditionalLogAction(this.WriteIntoLogHelperLog);

			var objectStoreManager = this.ServiceProvider.GetService(typeof(IObjectStoreManager)) as IObjectStoreManager;

			var installedOptionDataList = this.optionPackageAccess.GetInstalledOptionData().ToList();
			using (IOptionCatalogAccess installedOptionCatalogAccess = this.optionPackageAccess.CreateInstalledOptionCatalogAccess(installedOptionDataList, objectStoreManager))
			{
				var installedOptionList = new List<IOptionDescription>();
				foreach (OptionData installedOptionData in installedOptionDataList)
				{
					installedOptionList.Add(installedOptionCatalogAccess.GetOptionFromCatalog(installedOptionData.Name));
				}

				// Delete and Add Options which are planned to be performed during project activation
				var optionsIntoSelectedProjectToAdd = this.optionPackageAccess.GetOptionsToAddIntoProjectDuringProjectActivation().ToList();
				var optionsIntoSelectedProjectToDelete = this.optionPackageAccess.GetOptionsToDeleteFromProjectDuringProjectActivation().ToList();

				// A solution container is only opened when the activation has options to add or
				// delete; deletes run before adds.
				if (optionsIntoSelectedProjectToAdd.Any() || optionsIntoSelectedProjectToDelete.Any())
				{
					using (var solutionContainer = this.solutionContainerFactory.CreateNewFileContainer(this.Session))
					{
						var projectPath = solutionContainer.Name;
						this.DeleteOptionsInProject(optionsIntoSelectedProjectToDelete, projectPath, solutionContainer);
						this.AddOptionsInProject(optionsIntoSelectedProjectToAdd, projectPath, installedOptionCatalogAccess, solutionContainer);
					}
				}

				// The new file container is created only after the pending option changes are
				// written to the project, so it reads the updated options.
				this.CreateFileContainer();

				var optionDataListFromPackage = this.optionPackageAccess.GetOptionPackages(RepositoryLocation.WorkVisualDownloadDirectory).Select(optionPackage => optionPackage.OptionData).ToList();

				var compatibleOptionList = this.Session.NewFileContainer.GetOptions().ToList();
				// This registry flag makes the check skip project options that are not installed
				// on the PLC; the flag is deleted so it acts only once.
				if (this.registrySetupOptionMarker.GetIgnoreOptionInstalledValidationOnProjectActivation())
				{
					// Remove pending options to be removed from project as installed on PLC check
					this.RemoveOptionsInProjectToActivate(compatibleOptionList, installedOptionList.Select(x => x.Identifier));
					this.registrySetupOptionMarker.DeleteIgnoreOptionInstalledValidationOnProjectActivation();
				}
				// This flag keeps only options already installed plus those being added; it is
				// also deleted after use.
				if (this.registrySetupOptionMarker.GetIgnoreAllExceptCurrentOptionOnProjectActivation())
				{
					// Remove options of project and options to add to project as installed on PLC check
					this.RemoveOptionsInProjectToActivate(compatibleOptionList, installedOptionList.Select(x => x.Identifier).Concat(optionsIntoSelectedProjectToAdd.Select(x => x.Name)));
					this.registrySetupOptionMarker.DeleteIgnoreAllExceptCurrentOptionOnProjectActivation();
				}

				MissingOptionsValidator.Validate(compatibleOptionList, installedOptionDataList, optionDataListFromPackage);
				CompatibilityOptionsValidator.Validate(this.Session.NewFileContainer, installedOptionDataList);
				CompatibilityOptionsValidator.Validate(this.Session.NewFileContainer, installedOptionList);

				Md5Validator.Validate(optionsIntoSelectedProjectToAdd, this.optionPackageAccess, ProjectAccess.Instance, new FileSystemAccess());

				var deviceController = this.Session.NewFileContainer.DeviceController;
				var objectStore = this.Session.NewFileContainer.ObjectStore;

				// Both container lists are built from the same input; the last argument chooses
				// extracted (true) or in-memory (false) containers.
				var extractedKopFileContainers = this.kopFileContainerFactory.CreateKopFileContainers(compatibleOptionList, installedOptionList, optionDataListFromPackage, objectStore, deviceController, true).ToList();
				this.Session.ExtractedKopFileContainers.AddRange(extractedKopFileContainers);

				var memoryKopFileContainers = this.kopFileContainerFactory.CreateKopFileContainers(compatibleOptionList, installedOptionList, optionDataListFromPackage, objectStore, deviceController, false).ToList();
				this.Session.MemoryKopFileContainers.AddRange(memoryKopFileContainers);

				// The active project is only opened here if it was not opened already and some
				// option is being uninstalled.
				if (this.Session.CurrentFileContainer == null)
				{
					// Assigns the current project to the field CurrentFileContainer in case some options will be uninstalled during installation
					if (extractedKopFileContainers.Any(kopFileContainer => kopFileContainer.InstallationAction == InstallationAction.Uninstallation))
					{
						this.Session.CurrentFileContainer = this.solutionContainerFactory.CreateActiveFileContainer(this.Session);
					}
				}

				this.CheckCompatibilityOfOptions(installedOptionCatalogAccess);
				this.CheckWorkVisualCompatibilityWithIntegratedOptions();
			}
		}

		/// <summary>
		/// Initializes an rollback process, i.e. on <see cref="IInstaller.Rollback"/>.
		/// </summary>
		protected override void OnStartRollback()
		{
			this.optionActionHandler.OptionInstallationLoggerFactory.GetAllOptionInstallationLoggerInstances().Log(LoggingCategory.Info, "*** Start rollback");
		}

		/// <summary>
		/// Resets the current project in the machine data registry.
		/// </summary>
		protected virtual void ResetCurrentProject()
		{
			using (var workVisualRegistryKeyHelper = this.workVisualRegistryKeyHelperFactory.CreateWorkVisualRegistryKeyHelper())
			{
				workVisualRegistryKeyHelper.SetCurrentProjectInfo(null);
				PackageInstallationLogger.WriteInfo("Reset current project!", 50);
			}
		}

		/// <summary>
		/// Sets the current project in the machine data registry.
		/// </summary>
		/// <param name="projectInfo">Currently prepared project.</param>
		protected virtual void SetCurrentProject(ProjectInfo projectInfo)
		{
			if (projectInfo == null)
			{
				throw new ArgumentNullException("projectInfo");
			}

			using (IWorkVisualRegistryKeyHelper workVisualRegistryKeyHelper = this.workVisualRegistryKeyHelperFactory.CreateWorkVisualRegistryKeyHelper())
			{
				workVisualRegistryKeyHelper.SetCurrentProjectInfo(projectInfo);
				PackageInstallationLogger.WriteInfo("Set current project: {0}", 51, projectInfo);
			}
		}

		/// <summary>
		/// Sets the previous project in the machine data registry.
		/// </summary>
		protected virtual void RestoreCurrentProject()
		{
			// restore the current project
			string projectBackupFile;
			using (IWorkVisualRegistryKeyHelper workVisualRegistryKeyHelper = this.workVisualRegistryKeyHelperFactory.CreateWorkVisualRegistryKeyHelper())
			{
				workVisualRegistryKeyHelper.SetCurrentProjectInfo(this.Session.CurrentProject);
			}

			// Potentially override the existing project with the modified project data within the archive          
			projectBackupFile = string.Empty;
			if (this.Session.GetProjectInfo<ProjectInfo>() != null)
			{
				var projectPath = Path.GetDirectoryName(ProjectAccess.Instance.GetProjectPath(this.Session.GetProjectInfo<ProjectInfo>()));
				if (!string.IsNullOrEmpty(projectPath))
				{
					projectBackupFile = Path.Combine(projectPath, "@Backup.wvs");
				}

				string projectToReplace = this.Session.GetProjectInfo<ProjectInfo>().Path;

				// we can only restore the old project if we have created a backuped project
				if (!string.IsNullOrEmpty(projectBackupFile) && File.Exists(projectBackupFile) && !string.IsNullOrEmpty(projectToReplace))
				{
					try
					{
						// The delete is retried while IOException occurs, spaced 50 ms apart
						// within a 500 ms limit, because the file can still be locked for a short
						// time after its containers close.
						var retry = new Retry(() =>
						{
							FileExtended.DeleteIfExisting(projectToReplace);
						});
						retry.While(
							caughtException => caughtException is IOException, 
							TimeSpan.FromMilliseconds(50), 
							TimeSpan.FromMilliseconds(500));

						// File.Move moves the backup over the old name, so after a restore the
						// backup file is gone.
						File.Move(projectBackupFile, projectToReplace);
					}
					catch (IOException e)
					{
						PackageInstallationLogger.WriteError("*** Can not restore current project file '{0}' because of: {1}", 59, projectToReplace, e.Message);
						throw;
					}
				}
			}

			PackageInstallationLogger.WriteInfo("Restore current project -> {0}", 52, this.Session.CurrentProject);
		}

		private void FinalizingActionsOnProjectChange()
		{
			// finalize the property pages after the installation on the target project is complete
			if (this.Session.CurrentFileContainer == null || this.Session.NewFileContainer == null)
			{
				return;
			}

			if (this.Session.CurrentFileContainer.ObjectStore.Solution.IsDirty)
			{
				this.Session.CurrentFileContainer.ObjectStore.Solution.Save();
			}
		}

		private PackageElementInfo NormalizePath(PackageElementInfo pei)
		{
			// This is required to keep the external tool information obsolete between two versions of a package
			if (pei != null && pei.Manifest != null && !string.IsNullOrEmpty(pei.Manifest.ActionParameter))
			{
				pei.Manifest.ActionParameter = this.targetFileResolver.ResolveExternalFilePath(pei.Manifest.ActionParameter);
			}

			return pei;
		}

		/// <summary>
		/// Removes options in <paramref name="optionsInProjectToActivate"/> to activate which are not located in the list of optionsToKeep.
		/// </summary>
		/// <param name="optionsInProjectToActivate">List in which all found elements should be deleted.</param>
		/// <param name="optionsToKeep">Identifiers of the options which should be kept.</param>
		private void RemoveOptionsInProjectToActivate(List<IOptionDescription> optionsInProjectToActivate, IEnumerable<string> optionsToKeep)
		{
			// ToList takes a copy first, so the list is not changed while it is being enumerated.
			foreach (var optionInProjectToActivateToRemove in optionsInProjectToActivate.Where(x => !optionsToKeep.Contains(x.Identifier)).ToList())
			{
				optionsInProjectToActivate.Remove(optionInProjectToActivateToRemove);
			}
		}

		/// <summary>
		/// Performs operations on the object store of the activating project. These operations cannot occur until 
		/// the installation is complete. 
		/// </summary>
		private void FinalizeObjectStoreOfActivatingProject()
		{
			// While a reboot is pending, the new object store is left untouched; it is finalized
			// in the later activation.
			if (this.Session.RebootRequestedBeforeActivation)
			{
				return;
			}

			// These operations must be performed on the object store of the activating project after
			// all options have been updated
			bool? restoreHistory = DeviceControllerPropertiesRoot.GetBackupManagerRestoreHistory(this.Session.NewFileContainer.DeviceController);
			// If no backup-manager history flag is set, nothing is saved.
			if (!restoreHistory.HasValue)
			{
				return;
			}

			PackageInstallationLogger.WriteInfo("° Remove BackupManager history flag from DeviceController '{0}'", 52, this.Session.NewFileContainer.DeviceController.DisplayName);
			// The flag is cleared in a transaction and the solution is then saved, so the next
			// activation does not restore history again.
			using (var trans = new OsTrans(this.Session.NewFileContainer.ObjectStore, "Remove BackupManager history flag"))
			{
				DeviceControllerPropertiesRoot.SetBackupManagerRestoreHistory(this.Session.NewFileContainer.DeviceController, null);
				trans.EndUpdate();
			}

			this.Session.NewFileContainer.ObjectStore.Solution.Save();
		}

		private void CreateFileContainer()
		{
			this.Session.NewFileContainer = this.solutionContainerFactory.CreateNewFileContainer(this.Session);
			this.CheckNewFileContainer();

			if (this.Session.MergeWithBase)
			{
				this.Session.BaseFileContainer = this.solutionContainerFactory.CreateBaseFileContainer(this.Session);
			}

			// The active project is only opened when surplus files must be deleted, since it is
			// needed to find them.
			if (this.Session.Strategy.DeleteSurplusFiles)
			{
				this.Session.CurrentFileContainer = this.solutionContainerFactory.CreateActiveFileContainer(this.Session);
			}

			this.LogHeader();
		}

		private void CheckCompatibilityOfOptions(IOptionCatalogAccess installedOptionCatalogAccess)
		{
			foreach (var newKopFileContainer in this.Session.MemoryKopFileContainers.Where(kopFileContainer =>
				kopFileContainer.InstallationAction == InstallationAction.Installation || kopFileContainer.InstallationAction == InstallationAction.Uninstallation))
			{
				this.kopFileCompatibilityChecker.ThrowExceptionIfOptionInstallationTypeIsIncompatible(
					newKopFileContainer.Option,
					newKopFileContainer.InstallationAction);
			}

			foreach (var update in this.Session.MemoryKopFileContainers.Where(kopFileContainer =>
				kopFileContainer.InstallationAction == InstallationAction.Update))
			{
				this.kopFileCompatibilityChecker.ThrowExceptionOnUpdateIfOptionIsIncompatibleInstallationType(
					update.Option,
					update.InstalledOption);
			}

			this.kopFileCompatibilityChecker.ThrowExceptionIfDuplicateFilesFound(
				this.Session.MemoryKopFileContainers,
				installedOptionCatalogAccess,
				this.Session.DeviceInfo.Options,
				this.kopFileContainerFactory);
		}

		private void SetUseHistoryFlag(ISolutionContainer solutionContainer)
		{
			var historyRestoreTypeOption = DeviceControllerPropertiesRoot.GetRestoreHistory(solutionContainer.DeviceController);
			var backupManagerRestoreHistory = DeviceControllerPropertiesRoot.GetBackupManagerRestoreHistory(solutionContainer.DeviceController);

			// A restore type set on the device controller wins over Default, and a true
			// backup-manager flag always forces KeepHistory.
			var historyRestoreType = HistoryRestoreType.Default;
			if (historyRestoreTypeOption != HistoryRestoreType.Default)
			{
				historyRestoreType = historyRestoreTypeOption;
			}

			if (backupManagerRestoreHistory.HasValue && backupManagerRestoreHistory.Value)
			{
				historyRestoreType = HistoryRestoreType.KeepHistory;
			}

			if (historyRestoreType == HistoryRestoreType.Default)
			{
				return;
			}

			// The registry value is only written if it is still Default, so an earlier non-default
			// choice is kept.
			if (this.registrySetupOptionMarker.GetUseOptionsHistory() == HistoryRestoreType.Default)
			{
				this.registrySetupOptionMarker.SetUseOptionsHistory(historyRestoreType);
			}
		}

		#region Options

		/// <summary>
		/// Adds option actions.
		/// </summary>
		private void AddOptionActions()
		{
			// A reboot before activation can only be requested while KRC is running.
			if (this.Session.IsKrcRunning && this.optionActionHandler.IsRebootNeeded(this.Session.MemoryKopFileContainers))
			{
				this.Session.SetRebootBeforeActivationRequested();
			}

			// Add action for deleting all Smart HMI configuration files
			if (!this.Session.IsKrcRunning 
				&& MergeConfigFilesHelper.IsMergeConfigFilesNeeded(this.Session.MemoryKopFileContainers))
			{
				PackageInstallationLogger.WriteInfo("° Request delete of all SmartHMI config files");
				this.Session.SetMergeSmartHmiConfigFilesRequested();
			}

			this.SetUseHistoryFlag(this.Session.NewFileContainer);

			PackageInstallationLogger.WriteInfo("° Reboot requested before activation = {0}", 0, this.Session.RebootRequestedBeforeActivation);
			// When a reboot is requested before activation, the in-memory containers drive the
			// actions; otherwise the extracted containers are used, so the two lists must describe
			// the same options.
			var kopFileContainers = this.Session.RebootRequestedBeforeActivation ? this.Session.MemoryKopFileContainers : this.Session.ExtractedKopFileContainers;

			// For each option influence modification and register files into a bin directory
			foreach (var kopFileContainer in kopFileContainers)
			{
				var optionActionDataContext = this.CreateOptionActionDataContext(kopFileContainer);
				switch (kopFileContainer.InstallationAction)
				{
					case InstallationAction.Installation:
						var installAction = this.optionActionHandler.CreateOptionInstallAction(optionActionDataContext) as InstallOptionAction;
						this.SetRestoreResourceKeyIfActivatingBackupedProject(installAction, kopFileContainer.OptionName, kopFileContainer.OptionVersion);
						this.Session.Actions.Add(installAction);
						break;
					case InstallationAction.Uninstallation:
						this.Session.Actions.Add(this.optionActionHandler.CreateOptionUninstallAction(optionActionDataContext));
						break;
					case InstallationAction.Update:
						// 1. Install Option 
						var updateInstallAction = this.optionActionHandler.CreateOptionInstallAction(optionActionDataContext);
						updateInstallAction.Modification = ModificationType.OptionInstall;
						this.Session.Actions.Add(updateInstallAction);

						// 2. Uninstall current/installed Option
						bool isDeployOnlyInProjectSet = !this.Session.RebootRequestedBeforeActivation;
						var uninstallKopFileContainer = this.kopFileContainerFactory.CreateUninstallKopFileContainer(kopFileContainer.InstalledOption, this.Session.NewFileContainer.DeviceController.Options, isDeployOnlyInProjectSet);
						this.Session.UpdateKopFileContainers.Add(uninstallKopFileContainer);
						var uninstallOptionActionDataContext = this.CreateOptionActionDataContext(uninstallKopFileContainer);
						var uninstallOptionAction = this.optionActionHandler.CreateOptionUninstallAction(uninstallOptionActionDataContext);
						uninstallOptionAction.Modification = ModificationType.OptionUninstall;
						this.Session.Actions.Add(uninstallOptionAction);

						var updateOptionAction = this.optionActionHandler.CreateOptionUpdateAction(uninstallKopFileContainer, kopFileContainer) as UpdateOptionAction;
						this.SetRestoreResourceKeyIfActivatingBackupedProject(updateOptionAction, kopFileContainer.OptionName, kopFileContainer.OptionVersion);
						this.Session.Actions.Add(updateOptionAction);

						break;
					default:
						throw new ArgumentOutOfRangeException(kopFileContainer.InstallationAction.ToString());
				}
			}

			// External tools and their certificates are only handled when activation is not
			// deferred to a reboot; the certificate action is added before the tool actions, and
			// only if there is at least one tool action.
			if (!this.Session.RebootRequestedBeforeActivation)
			{
				var allKopFileContainers = kopFileContainers.Union(this.Session.UpdateKopFileContainers);

				var externalToolInstallActions = this.externalToolInstaller.CreateExternalToolInstallActions(this.Session.InstallationSource, allKopFileContainers, this.Session.IsKrcRunning, this.optionActionHandler).ToList();
				if (externalToolInstallActions.Any())
				{
					this.Session.Actions.AddRange(this.externalToolInstaller.CreateCertificatesAction(kopFileContainers, this.optionActionHandler));
					this.Session.Actions.AddRange(externalToolInstallActions);
				}
			}

			// When activation waits for a reboot, the post actions delete the batch file and
			// register a hidden run-once entry for this project.
			if (this.Session.RebootRequestedBeforeActivation)
			{
				this.Session.PostActions.Add(this.optionActionHandler.CreateDeleteBatchFileAction());
				this.Session.PostActions.Add(this.optionActionHandler.CreateRegisterOptionRunOnceHiddenAction(this.Session.GetProjectInfo<ProjectInfo>()));
			}
		}

		private OptionActionDataContext CreateOptionActionDataContext(IKopFileContainer kopFileContainer)
		{
			var currentSolutionContainer = this.Session.NewFileContainer;
			var activeSolutionContainer = this.Session.CurrentFileContainer;
			var applicationRoot = ApplicationEnvironment.Current.KRCDirectory;

			var useOptionsHistory = this.optionPackageAccess.GetUseOptionsHistory();
			var platformInformationControllerType = this.platformInformationParser.GetControllerType();

			return new OptionActionDataContext(kopFileContainer, currentSolutionContainer, activeSolutionContainer, applicationRoot, useOptionsHistory, platformInformationControllerType, this.platformInformationParser.GetFirmwareVersion(), new RegistrySetupOptionMarker());
		}

		private void AddOptionsInProject(IEnumerable<OptionData> markedOptionsToAdd, string projectPath, IOptionCatalogAccess installedOptionCatalogAccess, ISolutionContainer solutionContainer)
		{
			var objectStore = solutionContainer.ObjectStore;
			this.AddMarkedOptionsToProject(projectPath, objectStore, installedOptionCatalogAccess, markedOptionsToAdd);
		}

		private void DeleteOptionsInProject(IEnumerable<OptionData> markedOptionToDelete, string projectPath, ISolutionContainer solutionContainer)
		{
			var optionsToDeleteFromProject = this.GetOptionsToDeleteFromActiveProject(markedOptionToDelete, solutionContainer.GetOptions()).ToList();
			var objectStore = solutionContainer.ObjectStore;

			if (optionsToDeleteFromProject.Any())
			{
				this.DeleteMarkedOptionsFromProject(projectPath, objectStore, optionsToDeleteFromProject);
			}
		}

		private void AddMarkedOptionsToProject(string projectPath, IObjectStore projectObjectStore, IOptionCatalogAccess installedOptionCatalogAccess, IEnumerable<OptionData> markedOptionsToAdd)
		{
			List<OptionData> markedOptionsToAddList = markedOptionsToAdd.ToList();
			foreach (OptionData option in markedOptionsToAddList)
			{
				PackageInstallationLogger.WriteInfo("° Add option {0} to project {1}", 4, option, this.Session.GetProjectInfo<ProjectInfo>().Path);
			}

			if (markedOptionsToAddList.Any())
			{
				var solutionManager = this.ServiceProvider.GetService(typeof(ISyritiaComponentFramework)) as ISyritiaComponentFramework;
				var accessRightsManager = AccessRightsManager.GetInstance(projectObjectStore, solutionManager) as IAccessRightsManager;

				this.krcOptionProjectInstaller.AddOptions(markedOptionsToAddList, projectPath, projectObjectStore, installedOptionCatalogAccess, accessRightsManager, this.optionPackageAccess.GetUseOptionsHistory());
			}
		}

		private void DeleteMarkedOptionsFromProject(string projectPath, IObjectStore projectObjectStore, IEnumerable<OptionData> markedOptionsToDelete)
		{
			List<OptionData> markedOptionsToDeleteList = markedOptionsToDelete.ToList();
			foreach (OptionData option in markedOptionsToDeleteList)
			{
				PackageInstallationLogger.WriteInfo("° Delete option {0} from project {1}", 4, option, this.Session.GetProjectInfo<ProjectInfo>().Path);
			}

			this.krcOptionProjectInstaller.DeleteOptions(markedOptionsToDeleteList, projectPath, projectObjectStore);
		}
		#endregion

		private void CheckNewFileContainer()
		{
			// ReSharper disable once ConvertIfStatementToReturnStatement
			if (this.Session.NewFileContainer == null)
			{
				PackageInstallationLogger.WriteError("### Failed to prepare:  Project not found '{0}'!", 6, this.Session.GetProjectInfo<ProjectInfo>());
				throw ErrorHelper.CreateException(ExceptionSource.PackageInstaller, ErrorCode.ProjectNotFound, null, this.Session.GetProjectInfo<ProjectInfo>().ToString());
			}

			if (!this.Session.NewFileContainer.ValidateContainer(this.Session.GetProjectInfo<ProjectInfo>()))
			{
				PackageInstallationLogger.WriteError("### Failed to prepare:  Project invalid '{0}'!", 6, this.Session.GetProjectInfo<ProjectInfo>());
				throw ErrorHelper.CreateException(ExceptionSource.PackageInstaller, ErrorCode.InvalidProject, null, this.Session.GetProjectInfo<ProjectInfo>().ToString());
			}

			this.Session.NewFileContainer.CheckCompatibility(this.Session.DeviceInfo, this.Session.IsFactorySetupSession);
		}

		/// <summary>
		/// Throws an <see cref="InstallerException"/> when package itself requires a newer WorkVisual version.
		/// </summary>
		private void CheckWorkVisualCompatibilityWithIntegratedOptions()
		{
			// With no option containers in memory there are no integrated options, so the
			// WorkVisual version of the package is not checked.
			if (!this.Session.MemoryKopFileContainers.Any())
			{
				return;
			}

			// Check WorkVisual name and version
			var solutionInfoServiceForPackageContainer = (ISolutionInfoService)this.Session.NewFileContainer.ObjectStore.Solution;
			// A solution without the info service skips the version check.
			if (solutionInfoServiceForPackageContainer == null)
			{
				return;
			}

			var workVisualFromProject = SolutionMetadataManager.GetWorkVisualEditingToolModificationInformation(solutionInfoServiceForPackageContainer.GetMetadata());
			if (workVisualFromProject == null)
			{
				return;
			}

			PackageInstallationLogger.WriteInfo("° WorkVisual version found : {0}", 0, workVisualFromProject.Version);

			string error;
			var workVisualFromProjectVersion = Contracts.Version.ExtendedParse(workVisualFromProject.Version, out error);
			// A parsed WorkVisual version that is at least 4.0.14 passes; for example, a project
			// built with 4.0.13 fails here and 4.1.0 passes.
			if (workVisualFromProjectVersion.ToSystemVersion() >= RequiredMinimumWorkVisualVersion)
			{
				return;
			}

			PackageInstallationLogger.WriteError("### Failed to prepare:  WorkVisual version '{0}' used to build project is smaller than minimum required WorkVisual version '{1}' !", 6, workVisualFromProjectVersion, RequiredMinimumWorkVisualVersion);
			throw ErrorHelper.CreateException(ExceptionSource.PackageInstaller, ErrorCode.InvalidMinimumRequiredWorkVisualVersion, null, workVisualFromProjectVersion.ToSystemVersion().NormalizeVersion().ToString(3), RequiredMinimumWorkVisualVersion.NormalizeVersion().ToString(3));
		}

		private void CreateBackupPath()
		{
			if (this.Session == null || this.Session.GetProjectInfo<ProjectInfo>() == null)
			{
				throw new ArgumentException(@"Invalid Project", "Session.GetProjectInfo<ProjectInfo>()");
			}

			this.Session.BackupPath = Path.Combine(Path.GetDirectoryName(ProjectAccess.Instance.GetProjectPath(this.Session.GetProjectInfo<ProjectInfo>())), "Backup");
			this.DeleteBackupPath();
			Directory.CreateDirectory(this.Session.BackupPath);
		}

		private void DeleteBackupPath()
		{
			DeletePath(this.Session.BackupPath);
		}

		private void LogHeader()
		{
			PackageInstallationLogger.WriteInfo(
				"Prepare Installation of project \"{0}\".", 
				9,
				this.Session.GetProjectInfo<ProjectInfo>());

			if (this.Session.BaseFileContainer != null)
			{
				PackageInstallationLogger.WriteInfo(
					"Installation based on \"{0}\".", 
					9, 
					this.Session.BaseFileContainer.ProjectInfo);
			}

			PackageInstallationLogger.WriteInfo(
				"Current project was \"{0}\".",
				9,
				this.Session.CurrentFileContainer != null ? this.Session.CurrentFileContainer.ProjectInfo : this.Session.CurrentProject);
		}

		/// <summary>
		/// Set flags for overwriting project package and/or active project.
		/// </summary>
		/// <param name="projectInfo">Project to backup.</param>
		private void SetOverwriteFlags(ProjectInfo projectInfo)
		{
			// PrepareInstallation() will give an Error by overwriting the running project when not deleted, if copied option package.
			IProjectAccess projectAccess = ProjectAccess.Instance;
			// These flags are only set for a package that is not yet activated and whose project
			// file already exists.
			if (projectAccess.IsNotActivatedPackage(projectInfo) && File.Exists(projectAccess.GetProjectPath(projectInfo)))
			{
				if (projectAccess.IsActiveProject(projectInfo))
				{
					this.Session.PackageWillOverrideActiveProject = true;
				}
				else
				{
					this.Session.PackageWillOverrideExistingProject = true;
				}
			}
		}

		private void SetRestoreResourceKeyIfActivatingBackupedProject(ICustomModifiedElementAction customModifiedElementAction, string optionName, System.Version optionVersion)
		{
			bool? restoreHistory = DeviceControllerPropertiesRoot.GetBackupManagerRestoreHistory(this.Session.NewFileContainer.DeviceController);
			// If the project came from a backup with history, the action is labeled "Restore" with
			// the option name and a three-part version, for example "Opt (V1.2.0)".
			if (restoreHistory.HasValue && restoreHistory.Value)
			{
				customModifiedElementAction.ResourceKey = "Restore";
				customModifiedElementAction.InstallAction.ElementInfo.Manifest.Action = optionName + " (V" + optionVersion.NormalizeVersion().ToString(3) + ")";
			}
		}

		private void WriteIntoLogHelperLog(LoggingCategory category, string message)
		{
			switch (category)
			{
				case LoggingCategory.Error:
					PackageInstallationLogger.WriteError(message);
					break;
				case LoggingCategory.Warning:
					PackageInstallationLogger.WriteWarning(message);
					break;
				case LoggingCategory.Info:
					PackageInstallationLogger.WriteInfo(message);
					break;
				default:
					// Only Error, Warning and Info are forwarded; any other category throws.
					throw new ArgumentOutOfRangeException("category");
			}
		}
	}
}
