/*
 * Hosts the robot-controller online features inside the component framework: it offers commands
 * for deploying, generating code, transferring changes and opening a system info editor, and
 * answers several services through IServiceProvider. Real setup waits for the framework's
 * StartupCompleted event, which builds and fills the dependency injection container, hooks
 * solution and object store events, creates the online devices object and then sets Initialized,
 * which gates the commands and lazy device creation. Object store change events collect changed
 * motion and profile nodes into a shared list that TransferChanges drains and writes to the
 * controllers, restoring the list if writing fails. Solution create, open and close events reset
 * the tracked cell, that list and the activation blacklist.
 */
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using BelneVel.Atoms;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Path;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.Activation;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.DependencyInjection.Logic;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.KrcOnline.Codegeneration;
using BelneVel.KrcOnline.Codegeneration.ViewModel;
using BelneVel.KrcOnline.Common;
using BelneVel.KrcOnline.Deployment;
using BelneVel.KrcOnline.Deployment.ActivationBlacklist;
using BelneVel.KrcOnline.Deployment.ValidationRules;
using BelneVel.KrcOnline.Deployment.ViewModel;
using BelneVel.KrcOnline.OnlineSelection;
using BelneVel.KrcOnline.SystemInfo;
using BelneVel.KrcOnline.SystemInfo.ViewModel;
using BelneVel.KrcOnline.UI;
using BelneVel.Contracts;
using BelneVel.Contracts.Discovery;
using BelneVel.Online;
using BelneVel.OnlineServicesFacade;
using BelneVel.OnlineServicesFacade.Implementation;
using BelneVel.TransformationService;
using BelneVel.Inspection.VersionIndependent.Contracts.Data;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation.Plan;
using BelneVel.Inspection.VersionIndependent.Logic;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.Commands.Run;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.AFApplicationCore;
using BelneVel.Controls.MessageBox;
using Container = BelneVel.CoreUtil.DependencyInjection.Container;
using IContainer = BelneVel.CoreUtil.DependencyInjection.IContainer;

namespace BelneVel.KrcOnline
{
	/// <summary>
	/// Provides global access to the <code>KrcOnlineComponent</code> object, which can be used to perform deployments and resolve services.
	/// </summary>
	public class KrcOnlineComponent : SyritiaComponent, IServiceProvider
	{
		/// <summary><see cref="System.IServiceProvider.GetService"/></summary>
		object IServiceProvider.GetService(Type serviceType)
		{
			// Three service types are answered from this component's own state; every other type
			// falls through to the base component's GetService.
			if (serviceType == typeof(IOnlineDevices)) {
				return this.OnlineDevices;
			} else if (serviceType == typeof(IActivationInfoService)) {
				return ActivationInfo.Instance;
			} else if (serviceType == typeof(IOnlineSelection)) {
				return this.OnlineSelection;
			} else {
				return this.GetService(serviceType);
			}
		}

		/// <summary><see cref="ISyritiaComponentCommand"/></summary>
		public override IEnumerable Commands
		{
			get
			{
				// A new array is built on each read, so the container-created commands are created
				// again every time; reading this needs DiContainer, which is only assigned in
				// ComponentFrameworkStartupCompleted. The old deploy command and code generation
				// share one state callback.
				return new Command[] {
					new GlobalSyritiaCommand("KrcOnline.DeployOld", Deploy, GetDeployCommandState),
					this.DiContainer.Create<DeploymentCommand>(),
					this.DiContainer.Create<DeploySelectedControllerCommand>(),
					new TransferChanges(this),
					new GlobalSyritiaCommand("KrcOnline.GenerateCode", GenerateCode, GetDeployCommandState),
					new GlobalSyritiaCommand("KrcOnline.OpenSystemInfoEditor", OpenSystemInfoEditor, GetOpenSystemInfoEditorCommandState),
				};
			}
		}

		/// <summary>
		/// The Landalia internal dependency injection container.
		/// </summary>
		public IExtendedContainer DiContainer { get; private set; }

		/// <summary>
		/// Target selection from the current workspace or even from the solution explorer.
		/// </summary>
		public IOnlineSelection OnlineSelection
		{
			get
			{
				// The instance is cached for the component's lifetime, so it keeps whatever
				// OnlineDevices returned on first read, which is null before startup has
				// completed.
				if (this.onlineSelection == null) {
					this.onlineSelection = new OnlineSelection.OnlineSelection(this.OnlineDevices);
				}
				return this.onlineSelection;
			}
		}

		internal IAtomsServices AtomsServices
		{
			get
			{
				// Caches the first non-null result; a null lookup is repeated on the next read,
				// and a service of another type makes the cast throw InvalidCastException.
				return this.atomsServices ?? (this.atomsServices = (IAtomsServices)this.GetService(typeof(IAtomsServices)));
			}
		}

		internal IObjectStore ObjectStore
		{
			get
			{
				return this.objectStore ?? (this.objectStore = (IObjectStore)this.GetService(typeof(IObjectStore)));
			}
		}

		internal IOnlineDevices OnlineDevices {
			get {
				// Devices are created on read only between startup completion and the start of
				// termination; CreateOnlineDevices logs and swallows failures, so this can still
				// return null.
				if (this.Initialized && this.onlDevices == null) {
					this.CreateOnlineDevices();
				}
				return this.onlDevices;
			}
		}

		internal IUIFramework2 UIFramework
		{
			get
			{
				return this.uiFramework ?? (this.uiFramework = (IUIFramework2)this.GetService(typeof(IUIFramework2)));
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is initialized.
		/// </summary>
		private bool Initialized { get; set; }

		IWorkspaceManagement WorkspaceManagement
		{
			get
			{
				// Unlike the cast-based properties above, the as operator gives null rather than
				// an exception when the service has another type.
				return this.workspaceManagement ?? (this.workspaceManagement = this.GetService(typeof(IWorkspaceManagement)) as IWorkspaceManagement);
			}
		}

		/// <summary><see cref="ISyritiaComponent.Initialize"/></summary>
		public override void Initialize()
		{
			// Only subscriptions happen here; until StartupCompleted fires, DiContainer and the
			// online devices are unset and Initialized is false.
			this.ComponentFramework.StartupCompleted += ComponentFrameworkStartupCompleted;
			this.ComponentFramework.Terminating += ComponentFrameworkTerminating;
			this.ComponentFramework.Terminated += ComponentFrameworkTerminated;
		}

		/// <exception cref="ArgumentNullException">Thrown when <paramref name="solution"/> is null.</exception>
		/// <exception cref="ArgumentException">Thrown when <paramref name="solution"/> is does not implementation <see cref="ISolutionInfoService"/></exception>
		internal static ISolutionInfo GetSolutionMetaData(ISolution solution)
		{
			if (solution == null) {
				throw new ArgumentNullException(nameof(solution));
			}

			// The metadata comes from the solution object itself, so it must also implement
			// ISolutionInfoService.
			var infoService = solution as ISolutionInfoService;
			if (infoService == null) {
				throw new ArgumentException("solution doesn't implement ISolutionInfoService!");
			}
			return infoService.GetMetadata();
		}

		/// <summary>
		/// Resets the metadata fields 'DateAccepted', 'GeneratedDateTime' and the locked flag
		/// as soon as the solution will be regenerated with new motions and frames for the robot.
		/// </summary>
		/// <param name="solution">The solution</param>
		private static void ResetMetaData(ISolution solution)
		{
			var solutionMetaData = KrcOnlineComponent.GetSolutionMetaData(solution);
			// The setter runs only when there is an accepted date to clear.
			if (solutionMetaData.DateAccepted != null) {
				solutionMetaData.DateAccepted = null;
			}
			// These two calls run unconditionally, clearing the generated timestamp field and the
			// pinned flag even when they are already empty.
			SolutionMetadataManager.SetExtendedInfoField(solution, SolutionMetadataManager.PredefinedFields.GeneratedDateTime, null, false);
			SolutionMetadataManager.SetSolutionIsPinned(solution, false);
		}

		void ComponentFrameworkStartupCompleted(object sender, EventArgs e)
		{
			// Property injection in this container is configured through
			// AttributePropertySelectionStrategy.
			this.DiContainer = new Container(this.ComponentFramework)
			{
				Options = new ContainerOptions()
				{
					PropertySelectionStrategy = new CoreUtil.DependencyInjection.Strategies.AttributePropertySelectionStrategy(true)
				}
			};

			// Registering the container as IExtendedContainer lets resolved objects receive the
			// container itself; the next call also resolves ICredentialProvider,
			// IAdditionalAxesHandling and IObjectStore from this container while registering
			// rules.
			KrcOnlineComponent.RegisterCommonDependencies(this.DiContainer);

			this.RegisterUserInteractiveDependencies(this.DiContainer);

			// The null-conditional skips registering the inspection root path when no
			// IFolderResolver is resolved.
			this.DiContainer.Resolve<IFolderResolver>()
				?.RegisterInspectionFunctionsRootPath(TheApplication.OptionPackagesPath);

			if (this.AtomsServices != null) {
				this.AtomsServices.InitializeOpenedSolution += this.SolutionsInitializeOpenedSolution;
			}

			if (this.ObjectStore != null) {
				// Created and Opened share one handler, so opening an existing solution resets
				// tracking exactly as creating a new one does.
				ISolution solution = this.ObjectStore.Solution;
				solution.SolutionCreated += this.SolutionSolutionCreated;
				solution.SolutionOpened += this.SolutionSolutionCreated;
				solution.SolutionClosed += this.SolutionSolutionClosed;
				this.ObjectStore.ObjectStoreChanged += OnObjectStoreChanged;
			}
			// Devices are created before Initialized becomes true, because the OnlineDevices
			// getter does not create them while Initialized is false.
			this.CreateOnlineDevices();
			this.Initialized = true;
		}

		void ComponentFrameworkTerminated(object sender, EventArgs e)
		{
			// Terminating has already cleared Initialized, so the OnlineDevices getter will not
			// recreate devices after they are disposed here.
			if (this.onlDevices != null) {
				this.onlDevices.Dispose();
				this.onlDevices = null;
			}
		}

		void ComponentFrameworkTerminating(object sender, CancelEventArgs e)
		{
			this.Initialized = false;
		}

		private void CreateOnlineDevices()
		{
			try {
				// The early return makes repeated calls harmless once a devices object exists.
				if (this.onlDevices != null) {
					return;
				}
				this.onlDevices = new OnlineDevicesImpl(this);
				// The device watcher is reset only in user-interactive sessions.
				if (this.ComponentFramework.UserInteractive) {
					this.onlDevices.AllDeviceWatcher.Reset();
				}
			} catch (Exception ex) {
				// After a failure onlDevices stays null if the constructor threw, or holds the new
				// object if the watcher reset threw.
				this.userLogger.AddWarning("KrcOnline.WarningInternalDeploymentProblem", ex.Message);
			}
		}

		private void Deploy(object context, params object[] parameters)
		{
			// Accepts either no arguments, which deploys the open solution, or exactly a
			// ProjectInfo followed by a CellDescription; for example one argument throws
			// ArgumentOutOfRangeException, and the two arguments in reversed order throw
			// ArgumentException at the first type check.
			if (!this.Initialized || this.OnlineDevices == null) {
				userLogger.AddWarning("KrcOnline.WarningComponentNotReady");
				return;
			}
			if (parameters == null || parameters.Length == 0) {
				this.DeployInternal();
			} else if (parameters.Length == 2) {
				if (!(parameters[0] is ProjectInfo)) {
					throw new ArgumentException("First parameter has to be of type ProjectInfo!", "parameters");
				}
				if (!(parameters[1] is CellDescription)) {
					throw new ArgumentException("Second parameter has to be of type CellDescription!", "parameters");
				}
				this.DeployInternal((ProjectInfo)parameters[0], (CellDescription)parameters[1]);
			} else {
				throw new ArgumentOutOfRangeException("parameters", parameters.Length, "The Deploy command needs zero or two parameters!");
			}
		}

		private void DeployInternal(ProjectInfo projectInfo, CellDescription cellDescription)
		{
			if (projectInfo == null) {
				throw new ArgumentNullException("projectInfo");
			}
			if (cellDescription == null) {
				throw new ArgumentNullException("cellDescription");
			}
			using (DeploymentPackageForm2 deployment = new DeploymentPackageForm2(this.ComponentFramework, this.OnlineDevices, null)) {
				deployment.Site = this.Site;
				// This path sets both the NoCodeGeneration and NoDeployment flags and passes no
				// transformation service, working on the given project and cell.
				deployment.Workflow.Parameter = WorkFlowParameters.NoCodeGeneration | WorkFlowParameters.NoDeployment;
				deployment.Workflow.CurrentTargetCell = cellDescription;
				deployment.Workflow.CurrentProjectInfo = projectInfo;

				// The dialog's owner is the owner of the main UI parent, which must be a Form or
				// the cast throws.
				deployment.ShowDialog(((Form)this.UIFramework.UIParent).Owner);
			}
		}

		private void DeployInternal()
		{
			// A missing or closed solution returns silently; read-only solutions and cells without
			// controllers are reported through userLogger instead.
			ISolution solution = this.ObjectStore.Solution;
			if (solution == null || !solution.IsOpen) {
				return;
			}

			if (solution.IsReadOnly()) {
				this.userLogger.AddError(ErrorHelper.GetResourceKey(ErrorCode.SolutionIsReadOnly));
				return;
			}

			ICell cell = this.AtomsServices.TheCell;
			if (cell == null || cell.DeviceControllers.Count == 0) {
				this.userLogger.AddWarning("KrcOnline.WarningNoController");
				return;
			}
			// The field is used directly here, so no devices are created at this point; the dialog
			// below reads the getter.
			if (this.onlDevices != null) {
				this.onlDevices.SetCell(cell);
			}
			// Metadata is prepared and reset before the dialog opens, so these changes remain even
			// if the dialog does nothing further.
			SolutionMetadataManager.PrepareVersionForDeployment(solution);
			KrcOnlineComponent.ResetMetaData(solution);

			ITransformationService transformationService = null;
			try {
				// A full deployment discards the change list that TransferChanges would otherwise
				// write.
				this.changedObjects.Clear();
				transformationService = this.GetServiceSafe<ITransformationService>();
			} catch (ServiceNotFoundException) {
				// the transformation service is optional
			}

			using (DeploymentPackageForm2 deployment = new DeploymentPackageForm2(this.ComponentFramework, this.OnlineDevices, transformationService)) {
				deployment.Site = this.Site;
				// Without a transformation service the workflow is told to skip code generation.
				deployment.Workflow.Parameter = transformationService != null
					? WorkFlowParameters.None
					: WorkFlowParameters.NoCodeGeneration;
				deployment.Workflow.CurrentProjectInfo = this.OnlineDevices.CurrentProject.Info;

				deployment.ShowDialog(((Form)this.UIFramework.UIParent).Owner);

				var hasCodeGenerated = deployment.Workflow.HasCodeGenerated;
				// The solution is saved only when the dialog generated code and left the solution
				// modified; otherwise unsaved changes are left as they are.
				if (hasCodeGenerated && solution.IsDirty) {
					solution.Save();
				}
			}
		}

		/// <summary>
		/// For each controller missing a firmware version the options command, when registered, is
		/// run with that controller; if the version is still empty afterwards the loop stops and no
		/// code is generated. For example with two controllers, where the command fills the first
		/// but not the second, generation is skipped.
		/// </summary>
		private void GenerateCode(object context, object[] parameters)
		{
			var commandManager = this.GetService(typeof(ISyritiaCommandManager)) as ISyritiaCommandManager;
			CommandInfo commandInfo = null;
			if (commandManager != null && commandManager.Contains(SetControllerFirmwareVersionCommandName)) {
				commandInfo = commandManager.GetCommandInfo(SetControllerFirmwareVersionCommandName);
			}

			bool isVersionInfoAvailable = true;
			// theCell is set only by AnnounceCell, that is for single-robot solutions; when it is
			// null no controllers are checked and generation goes ahead.
			if (theCell != null)
			foreach (IDeviceController controller in theCell.DeviceControllers) {
				if (string.IsNullOrEmpty(controller.FirmwareVersion) && commandInfo != null) {
					commandInfo.Command.Execute(context, new object[] { controller });
				}

				if (string.IsNullOrEmpty(controller.FirmwareVersion)) {
					isVersionInfoAvailable = false;
					break;
				}
			}

			// The inspection plan runs only when generation reported no error, since
			// GenerateCodeInternalAsync returns the dialog's ErrorOccured flag.
			if (isVersionInfoAvailable && !this.GenerateCodeInternalAsync()) {

				this.RunInspectionPlan();
			}
			// The status text is reset in every case, including skipped generation and failed
			// generation.
			this.UIFramework.StatusText = UserMessageResource.StatusReady;
		}

		private bool GenerateCodeInternalAsync()
		{
			var projectInfo = this.OnlineDevices.CurrentProject.Info;
			// The dialog is kept in progressDialog and its error flag is read right after
			// ShowWpfDialog returns.
			this.progressDialog = new ProgressDialog(this, projectInfo);
			TheApplication.ShowWpfDialog(this.progressDialog);
			return this.progressDialog.ErrorOccured;
		}

		/// <summary>
		/// Both commands using this state are visible only after startup, in the workspace whose
		/// SystemName is WorkspaceProgramming, with an open solution; this callback returns only
		/// Enabled or Invisible, never a disabled state.
		/// </summary>
		CommandStates GetDeployCommandState(object context, params object[] parameters)
		{
			if (!this.Initialized || this.ObjectStore == null) {
				return CommandStates.Invisible;
			}

			if (this.WorkspaceManagement.ActiveWorkspace == null ||
				!this.WorkspaceManagement.ActiveWorkspace.SystemName.Equals("WorkspaceProgramming")) {
				return CommandStates.Invisible;
			}

			ISolution solution = this.ObjectStore.Solution;
			if (solution != null && solution.IsOpen) {
				return CommandStates.Enabled;
			}

			return CommandStates.Invisible;
		}

		CommandStates GetOpenSystemInfoEditorCommandState(object context, params object[] parameters)
		{
			if (this.WorkspaceManagement == null || this.WorkspaceManagement.ActiveWorkspace == null) {
				return CommandStates.Invisible;
			}

			// Visible and enabled only in the workspace whose SystemName is
			// WorkspaceAdministration.
			if (this.WorkspaceManagement.ActiveWorkspace.SystemName != "WorkspaceAdministration") {
				return CommandStates.Invisible;
			}

			return CommandStates.Enabled;
		}


		/// <summary>
		/// Subscribed by AnnounceCell while the working project has no cell, so each project change
		/// retries finding it.
		/// </summary>
		void MainProjectObjectChanged(object sender, ObjectChangedEventArgs e)
		{
			this.AnnounceCell();
		}

		private void OpenSystemInfoEditor(object context, params object[] parameters)
		{
			// Only one editor window is kept; a second request brings the existing one forward
			// instead of opening another.
			if (this.systemInfoEditorFrame != null) {
				this.systemInfoEditorFrame.Activate();
				return;
			}

			var viewModel = new SystemInfoEditorViewModel(this);
			var editor = new SystemInfoEditor(viewModel);
			this.systemInfoEditorFrame = this.UIFramework.OpenEditorWindow("SystemInfoEditor", editor);
			this.systemInfoEditorFrame.IconName = "KrcOnline.OpenSystemInfoEditor.Icon";
			this.systemInfoEditorFrame.Caption = this.CommonResourceService.GetString("KrcOnline.SystemInfoEditorCaption");
			this.systemInfoEditorFrame.EndInit();
			// On close the view model is disposed and the field cleared, so the next request
			// builds a fresh editor.
			this.systemInfoEditorFrame.Closed += (sender, e) => { viewModel.Dispose(); this.systemInfoEditorFrame = null; };
		}

		private void RegisterUserInteractiveDependencies(IContainer container)
		{
			// Eleven IValidationRule implementations are registered under one service type, nine
			// by type and two as ready-built instances whose dependencies are fetched now, during
			// startup.
			container.Register<IValidationRule, ControllerNameIsRobotNameValidationRule>();
			container.Register<IValidationRule, CellNameMismatchValidationRule>();
			container.Register<IValidationRule, ExperimentalKinematicValidationRule>();
			container.Register<IValidationRule, MultipleCellsValidationRule>();
			container.Register<IValidationRule, DifferentVersionsValidationRule>();
			container.Register<IValidationRule, DifferentGenerationValidationRule>();
			container.Register<IValidationRule, DifferentKrcTypeValidationRule>();
			container.Register<IValidationRule, ControllerIncompleteValidationRule>();
			container.Register<IValidationRule, ProjectActivationBlacklistValidationRule>();
			// This rule gets its credential provider from the component's service lookup, while
			// the rule after it resolves one from the container.
			container.Register<IValidationRule>(new Deployment.ValidationRules.OptionVersionMismatchValidationRule(
				DeploymentPackage.OptionPackage.OptionPackageAccess.Instance,
				new FileSystemAccess(),
				new OptionPackageFacadeFactory(),
				new AtomsServices.OptionHandling.OptionDescriptionExtensionWrapper(),
				this.GetService(typeof(ICredentialProvider)) as ICredentialProvider
					));
			container.Register<IValidationRule>(new EnableAdditionalAxesMismatchValidationRule(new OptionPackageFacadeFactory(),
				container.Resolve<ICredentialProvider>(),
				container.Resolve<IAdditionalAxesHandling>(),
				container.Resolve<IObjectStore>()));

			container.Register<ILandaliaMessageBoxLauncher, LandaliaMessageBoxLauncher>();

			container.Register<TargetAssignmentViewModel, TargetAssignmentViewModel>();
			container.Register<AssignmentConflictsViewModel, AssignmentConflictsViewModel>();
			container.Register<DeploymentInfoViewModel, DeploymentInfoViewModel>();
			container.Register<ActivationViewModel, ActivationViewModel>();
			container.Register<CodegenerationViewModel, CodegenerationViewModel>();
			container.Register<DeviceControllerTargetViewModel, DeviceControllerTargetViewModel>();
			// Registrations without WithLifetime use the container's default lifetime; the
			// blacklist service, plan provider and context factory are singletons, so
			// ResetActivationBlackList acts on the same instance other resolutions receive.
			container.Register<IProjectActivationBlacklistService, ProjectActivationBlacklistService>().WithLifetime(Lifetime.SINGLETON);
			container.Register<DeploymentWizard, DeploymentWizard>();
			container.Register<IDeploymentValidator, DeploymentConflictValidator>();
			// The watcher is obtained at resolution time by first resolving IOnlineDevices, so it
			// follows the devices object current then.
			container.Register<IDeviceWatcher>(c => c.Resolve<IOnlineDevices>().AllDeviceWatcher);
			container.Register<ICodeGenerationInspectionPlanProvider, CodeGenerationInspectionPlanProvider>().WithLifetime(Lifetime.SINGLETON);
			container.Register<ILifetimeContextFactory, LifetimeContextFactory>().WithLifetime(Lifetime.SINGLETON);
		}

		private static void RegisterCommonDependencies(IContainer container)
		{
			container.Register<IExtendedContainer>(container);
		}

		private void RegisterLifetimeContextControlledComponents(ILifetimeContext lifetimeContext)
		{
			// These registrations exist only in the given context: the run window view model
			// receives the result-file command registered under the named key, and that command
			// receives a Lazy view model, so the two can refer to each other without a
			// construction cycle.
			lifetimeContext.Register<Lazy<IInspectionPlanRunViewModel>>(container => new Lazy<IInspectionPlanRunViewModel>(container.Resolve<IInspectionPlanRunWindowViewModel>));
			lifetimeContext.Register<OpenResultFileCommand>(container => new OpenResultFileCommand(
					container.Resolve<Lazy<IInspectionPlanRunViewModel>>(), container.Resolve<IFileSystemAccess>(),container.Resolve<ILandaliaMessageBoxLauncher>(), container.Resolve<IInspectionLogger>()))
				.Named(OpenResultFileCommandWithAfterCodeGenerationViewModel);
			lifetimeContext.Register<IInspectionPlanRunWindowViewModel>(container =>
				new InspectionPlanRunWindowViewModel(container.ResolveNamed<OpenResultFileCommand>(OpenResultFileCommandWithAfterCodeGenerationViewModel)));
		}

		private void ResetActivationBlackList()
		{
			var service = this.DiContainer.Resolve<IProjectActivationBlacklistService>();
			// Does nothing when no blacklist service is resolved.
			service?.Reset();
		}

		private void RunInspectionPlan()
		{
			// Only the first plan found is run; if the provider is not resolved or yields no
			// plans, nothing happens.
			IReadOnlyList<CodeGenerationInspectionPlan> inspectionPlans = this.DiContainer.Resolve<ICodeGenerationInspectionPlanProvider>()
				?.GetCodeGenerationInspectionPlansByDefaultPaths().ToList();

			if (inspectionPlans == null || !inspectionPlans.Any())
				return;

			var inspectionPlansAdapter = new InspectionPlanAdapter(inspectionPlans.First().InspectionPlan) { PreventDeployment = inspectionPlans.First().PreventsDeployment };
			// The context and its registrations are disposed when ShowWpfDialog returns and the
			// using block ends.
			using (ILifetimeContext lifetimeContext = this.DiContainer.Resolve<ILifetimeContextFactory>().CreateContext(this.DiContainer))
			{
				this.RegisterLifetimeContextControlledComponents(lifetimeContext);
				IInspectionPlanRunWindowViewModel viewModel = this.DiContainer.Resolve<IInspectionPlanRunWindowViewModel>();
				viewModel.InspectionPlan = inspectionPlansAdapter;
				viewModel.Title = TheApplication.ProductName;
				InspectionPlanRunWindow inspectionPlanRunWindow = new InspectionPlanRunWindow(viewModel);
				var executeRun = this.DiContainer.Resolve<IInspectionPlanRunnerExecutor>();

				// The run starts from the window's Loaded handler, so it begins once the window is
				// loaded and reports through the view model's ProgressReporter.
				inspectionPlanRunWindow.Loaded += (sender, args) =>
				{
					inspectionPlansAdapter.IsRunning = true;
					executeRun.RunCore(inspectionPlans.First().InspectionPlan, viewModel.ProgressReporter);
				};
				TheApplication.ShowWpfDialog(inspectionPlanRunWindow);
			}
		}

		private readonly MessageLogger userLogger = new MessageLogger("Online", "BelneVel.KrcOnline.Common");

		/// <summary>
		/// Motion and profile nodes changed since the last transfer or reset; filled by
		/// OnObjectStoreChanged, drained by TransferChanges, cleared by DeployInternal and solution
		/// events, and its count drives IsTransferChangesAvailable.
		/// </summary>
		private readonly List<Syritia.ObjectStore.DomainObjects.IDomainObject> changedObjects = new List<IDomainObject>();

		private IAtomsServices atomsServices;
		private IObjectStore objectStore;
		private OnlineDevicesImpl onlDevices;
		private IOnlineSelection onlineSelection;
		private ProgressDialog progressDialog;
		private IEditorFrame2 systemInfoEditorFrame;
		/// <summary>
		/// Cell of a single-robot working project, set by AnnounceCell and checked by GenerateCode.
		/// </summary>
		private ICell theCell;
		private IUIFramework2 uiFramework;
		private IWorkspaceManagement workspaceManagement;
		private const string OpenResultFileCommandWithAfterCodeGenerationViewModel = "OpenResultFileCommandWithAfterCodeGenerationViewModel";


		private const string SetControllerFirmwareVersionCommandName = "BelneVel.SetControllerOptions";

		private void AnnounceCell()
		{
			// With a cell the change handler is dropped and devices are pointed at it; otherwise
			// the handler is removed and re-added, so it stays subscribed exactly once however
			// often this runs.
			theCell = this.ObjectStore.Solution.WorkingProject.GetFirstChild<ICell>();

			if (theCell != null) {
				this.ObjectStore.Solution.WorkingProject.ObjectChanged -= this.MainProjectObjectChanged;

				if (this.onlDevices != null) {
					this.onlDevices.SetCell(this.theCell);
				}
			} else {
				this.ObjectStore.Solution.WorkingProject.ObjectChanged -= this.MainProjectObjectChanged;
				this.ObjectStore.Solution.WorkingProject.ObjectChanged += this.MainProjectObjectChanged;
			}
		}

		private void SolutionsInitializeOpenedSolution(object sender, EventArgs e)
		{
			// After a solution opens, each controller's base address and serial number are
			// overwritten with those of its matched target device; controllers without a matched
			// device are left unchanged, and properties are set only when the values differ.
			ICell targetCell = this.AtomsServices.TheCell;
			if (targetCell == null) {
				return;
			}
			foreach (IDeviceController controller in targetCell.DeviceControllers) {
				var device = this.OnlineDevices.GetTargetDevice(controller);
				if (device != null) {
					if (controller.BaseAddress != device.BaseAddress) {
						controller.BaseAddress = device.BaseAddress;
					}

					if (controller.ProductData.SerialNumber != device.Serialnumber) {
						controller.ProductData.SerialNumber = device.Serialnumber;
					}
				}
			}
		}

		private void SolutionSolutionClosed(object sender, EventArgs e)
		{
			this.theCell = null;

			this.changedObjects.Clear();
			if (this.onlDevices != null) {
				// Passing the now-null cell detaches the devices from the closed solution's cell.
				this.onlDevices.SetCell(this.theCell);
			}

			ResetActivationBlackList();
		}

		private void SolutionSolutionCreated(object sender, EventArgs e)
		{
			this.theCell = null;

			this.changedObjects.Clear();
			// Only single-robot solutions look for a cell; for other types theCell stays null.
			if (this.ObjectStore.Solution.SolutionType == SolutionType.SingleRobot) {
				this.AnnounceCell();
			}

			ResetActivationBlackList();
		}


		/// <summary>
		/// These three properties look the service up on every read without caching, yielding null
		/// when it is absent or of another type.
		/// </summary>
		public ISymbolService SymbolService
		{
			get
			{
				return this.GetService(typeof(ISymbolService)) as ISymbolService;
			}
		}

		public ITransformationService TransformationService
		{
			get
			{
				return this.GetService(typeof(ITransformationService)) as ITransformationService;
			}
		}

		public ICredentialProvider CredentialProvider
		{
			get
			{
				return this.GetService(typeof(ICredentialProvider)) as ICredentialProvider;
			}
		}

		internal bool IsTransferChangesAvailable { get { return this.changedObjects.Count > 0; } }

		/// <summary>
		/// True only while TransferChanges runs; OnObjectStoreChanged throws while it is set, since
		/// the change list is being processed.
		/// </summary>
		bool IsTransfering { get; set; }

		internal void TransferChanges()
		{
			this.IsTransfering = true;
			// The list is copied and emptied before writing, so the catch block can put the copy
			// back; the copy is appended to whatever the list holds at that moment.
			var currentChangedObjects = this.changedObjects.ToArray();
			this.changedObjects.Clear();
			try {
				// The transformation service groups the values to write by controller; each
				// controller gets one write holding all its updates, for example three updates for
				// one controller become one Write with three DataValues.
				foreach (KeyValuePair<BelneVel.Atoms.Device.IDeviceController, IList<OnlineUpdate>> keyValuePair in TransformationService.CalculateValuesForGeneratedVariablesFor(currentChangedObjects).Table) {
					IList<OnlineUpdate> onlineUpdates = keyValuePair.Value;
					BelneVel.Atoms.Device.IDeviceController controller = keyValuePair.Key;
					List<BelneVel.Contracts.DataAccess.DataValue> dataValues = new List<BelneVel.Contracts.DataAccess.DataValue>();
					foreach (OnlineUpdate onlineUpdate in onlineUpdates) {
						BelneVel.Contracts.DataAccess.DataValue newDataValue = new BelneVel.Contracts.DataAccess.DataValue() {
							Identifier = { Name = onlineUpdate.Name },
							Values = new[] { new BelneVel.Contracts.DataAccess.TimestampedValue(onlineUpdate.Data) }
						};
						dataValues.Add(newDataValue);
					}
					// The target device for each controller comes from the current online devices,
					// and the facade is disposed after that controller's write.
					using (DataAccessFacade facade = new DataAccessFacade(this.OnlineDevices.GetTargetDevice(controller), this.CredentialProvider)) {
						facade.Write(dataValues.ToArray<BelneVel.Contracts.DataAccess.DataValue>());
					}
				}

			} catch (Exception) {
				this.changedObjects.AddRange(currentChangedObjects);
				// Rethrowing after restoring lets callers see the failure and retry with the same
				// objects; on retry, controllers written before the failure are written again.
				throw;
			} finally {
				this.IsTransfering = false;
			}
		}

		/// <summary>
		/// processes all changed taught points, frames and profiles
		/// keeps track of changes while IsTransfering = false
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void OnObjectStoreChanged(object sender, ObjectStoreChangeEventArgs e)
		{
			if (this.IsTransfering) {
				throw new InvalidOperationException("Objectstore changed during Transfering changes, which is currently not supported by KrcOnline");
			}
			// remove deleted objects from list
			for (int i = this.changedObjects.Count - 1; i >= 0; i--) {
				IDomainObject domainObject = this.changedObjects[i];
				if (e.RemovedDomainObjects.Contains(domainObject)) {
					this.changedObjects.Remove(domainObject);
				}
			}
			// process changed object
			foreach (IDomainObject domainObject in e.ChangedDomainObjects) {
				// Only motion and profile nodes are tracked, and the Contains check keeps each
				// once; two edits to one motion node between transfers yield a single entry.
				if (domainObject is IMotionNode || domainObject is IProfileNode) {
					if (!this.changedObjects.Contains(domainObject)) {
						this.changedObjects.Add(domainObject);
					}
				}
			}
		}
	}
}
