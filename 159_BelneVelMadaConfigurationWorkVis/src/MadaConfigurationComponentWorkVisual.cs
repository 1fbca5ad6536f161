/*
 * Acts as a host-framework component that exposes machine-data editing, cabinet (drive)
 * configuration, controller component proposals and kinematics/file export to the application.
 * Every collaborator is looked up on first use through GetService and cached in a field.
 * GetService checks a few types it builds itself, then the TypeLoader container, then the base
 * component. Initialize creates the container and waits for startup, which registers types and
 * hooks solution events. Opening a solution fills missing brake-before parameters on every
 * kinematic machine and starts listening for newly added devices. Several command handlers and
 * their state checks write the shared deviceController field, so it always holds the controller
 * resolved by the latest such call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using Syritia.Components;
using Syritia.Documents;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.DocumentProviders;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.CellServices;
using BelneVel.AtomsServices.Interfaces.DeviceControllerServices;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.ProjectAnalysis.Ioc;
using BelneVel.MadaConfiguration.Connections;
using BelneVel.MadaConfiguration.Exceptions;
using BelneVel.MadaConfiguration.FileGenerators;
using BelneVel.MadaConfiguration.FileImportExport;
using BelneVel.MadaConfiguration.WorkVisual.FileImportExport.Export;
using BelneVel.MadaConfiguration.WorkVisual.FileImportExport.Import;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.WorkVisual.KinematicsExport;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Parameters;
using BelneVel.MadaConfiguration.Tracing;
using BelneVel.MadaConfiguration.ViewModel;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration;
using BelneVel.MadaConfiguration.WorkVisual.Analyzers;
using BelneVel.MadaConfiguration.WorkVisual.AutoConfiguration;
using BelneVel.MadaConfiguration.WorkVisual.EnableAdditionalAxes;
using BelneVel.MadaConfiguration.WorkVisual.FileImportExport.Export;
using BelneVel.MadaConfiguration.WorkVisual.FileImportExport.Import;
using BelneVel.MadaConfiguration.WorkVisual.KinematicsExport;
using BelneVel.MadaConfiguration.WorkVisual.Merge.Managers;
using BelneVel.MadaConfiguration.WorkVisual.Properties;
using BelneVel.MadaConfiguration.WorkVisual.Triggers;
using BelneVel.MadaConfiguration.WorkVisual.View;
using BelneVel.MadaConfiguration.WorkVisual.View.CabinetConfiguration;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration;
using BelneVel.WorkVisualCommonUI;
using KnownTools = BelneVel.AtomsServices.AccessRights.KnownTools;
using IServiceProvider = System.IServiceProvider;
using IContainer = BelneVel.CoreUtil.DependencyInjection.IContainer;
using Container = BelneVel.CoreUtil.DependencyInjection.Container;
using Lifetime = BelneVel.CoreUtil.DependencyInjection.Lifetime;

namespace BelneVel.MadaConfiguration.WorkVisual
{
	/// <summary>
	/// Besides being a component, the class serves as jump resolver, service provider, editor
	/// factory, analyzer and trigger source, and import/export filter factory, so the host reaches
	/// all of these features through one instance.
	/// </summary>
	public class MadaConfigurationComponentWorkVisual : SyritiaComponent, IJumpResolver, IServiceProvider, IEditorFactory2, IAnalyzerComponent, ITriggerComponent, IImportExportFactory
	{
		/// <summary>
		/// Log key passed to MessageLogger.Write when OpenMaschineDataEditor catches a localized
		/// catalog version conflict.
		/// </summary>
		internal const string AllMessages = "AllMessages";

		private IContext                                 activeDeviceControllerContext;
		private ICellServices                            cellServices;
		private IAtomsServices                           atomsServices;
		private ICatalogService                          catalogService;
		private ICommandProvider                         commandProvider;
		private Command[]                                commands;
		private IDefaultFileProvider                     defaultFileProvider;
		/// <summary>
		/// Shared scratch field: CanViewComponentProposals, GetComponentProposals,
		/// ViewComponentProposals, CanOpenDriveConfiguration and OpenDriveConfiguration each
		/// overwrite it before use, so its value depends on whichever of them ran last.
		/// </summary>
		private IDeviceController                        deviceController;
		private DriveConfigurationChangedTrigger         driveConfigurationChangedTrigger;
		private IFileImportExportLogic                   fileImportExportLogic;
		/// <summary>
		/// Remains null while no command manager can be resolved, so LegacyMadaConfigCommand
		/// retries the lookup on each access until it succeeds.
		/// </summary>
		private CommandInfo                              legacyMadaConfigCommand;
		private IMadaLogger                              logger;
		private MadaConfigurationChangedTrigger          madaConfigurationChangedTrigger;
		private IMadaServicesFactory                     madaServicesFactory;
		private IObjectStore                             objectStore;
		private ICommonResourceService2                  resourceService;
		private ITransactionService                      transactionService;
		private IUIFramework2                            uiFramework;

		/// <summary>
		/// Handles jumps for the machine configuration and cabinet configuration targets. Any other
		/// Uri type is ignored, and an unknown target value throws.
		/// </summary>
		public void JumpTo(Uri destination, object tag)
		{
			var mdaConfigurationJumpUri = destination as MadaConfigurationJumUri;

			if (mdaConfigurationJumpUri == null)
			{
				return;
			}

			switch (mdaConfigurationJumpUri.TargetEditor)
			{
					case EditorTarget.MachineConfiguration:
					{
						// Opens or reactivates the machine data editor for the target object and
						// preselects the named parameter group, if one is given.
						OpenMaschineDataEditor(mdaConfigurationJumpUri.TargetObject, mdaConfigurationJumpUri.GroupName);
						break;
					}
					case EditorTarget.CabinetConfiguration:
					{
						// Resolves the owning controller by walking up the target object's
						// parents. A target with no controller ends the jump silently.
						var controller = GetController(mdaConfigurationJumpUri.TargetObject);

						if (controller == null)
						{
							return;
						}

						// The context is set first. OpenDriveConfiguration then runs without
						// arguments, so it resolves its own controller from the UI selection and
						// compares that controller with this context value.
						ActiveDeviceControllerContext.Value = controller;
						OpenDriveConfiguration(null, null);
						break;
					}
					default:
						throw new ArgumentOutOfRangeException();
			}
		}

		public bool CanJump(Uri destination)
		{
			// Only the Uri type is checked; the target editor value is not validated until JumpTo
			// runs.
			return destination as MadaConfigurationJumUri != null;
		}

		/// <summary>
		/// Container created in Initialize over the component framework. GetService asks it before
		/// falling back to the base class, and skips it while it is still null.
		/// </summary>
		internal IContainer TypeLoader { get; private set; }

		protected ICommonResourceService2 ResourceService
		{
			get
			{
				// Lazy lookup. A null result is not cached, so a later access tries GetService
				// again.
				return this.resourceService ?? (resourceService = GetService(typeof(ICommonResourceService2)) as ICommonResourceService2);
			}
		}

		private ICatalogService CatalogService
		{
			get
			{
				return catalogService ?? (catalogService = GetService(typeof(ICatalogService)) as ICatalogService);
			}
		}

		private ICommandProvider CommandProvider
		{
			get
			{
				return commandProvider ?? (commandProvider = GetService(typeof(ICommandProvider)) as ICommandProvider);
			}
		}

		private IMadaServicesFactory MadaServicesFactory
		{
			get
			{
				return madaServicesFactory ?? (madaServicesFactory = GetService(typeof(IMadaServicesFactory)) as IMadaServicesFactory);
			}
		}

		/// <summary>
		/// Command state for component proposals. The command is Active only when a controller is
		/// found, is not out of date, has an active-devices list, and every kinematic machine on it
		/// meets the minimal machine-data version. For example, with two machines where one is
		/// below that version, the state is Invisible. With no machines at all, the state is also
		/// Invisible.
		/// </summary>
		public CommandStates CanViewComponentProposals()
		{
			// An explicit selection wins; otherwise the controller held by the active-controller
			// context is used.
			deviceController = GetSelectedController() ?? ActiveDeviceControllerContext.Value as IDeviceController;

			if (deviceController == null || deviceController.IsOutOfDate || deviceController.ActiveDevices == null)
			{
				return CommandStates.Invisible;
			}

			var machines = deviceController.ActiveDevices.OfType<IKinematicMachine>().ToList();

			if (!machines.Any())
			{
				return CommandStates.Invisible;
			}

			return machines.All(m => ElementVersionCheck.HasMinimalMadaVersion(m)) ? CommandStates.Active : CommandStates.Invisible;
		}

		/// <summary>
		/// Creates the container and defers all other wiring until the framework reports startup,
		/// because services such as the object store are only resolved then.
		/// </summary>
		public override void Initialize()
		{
			TypeLoader = new Container(ComponentFramework);

			ComponentFramework.StartupCompleted += ComponentFrameworkStartupCompleted;
			ComponentFramework.Terminated += ComponentFrameworkTerminated;
		}

		/// <summary>
		/// Detaches from the cell and drops the cached cell services, so the CellServices getter
		/// resolves them again for the next solution's cell.
		/// </summary>
		private void OnSolutionClosed(object sender, EventArgs e)
		{
			if (cellServices != null)
			{
				cellServices.CellActiveDevicesChanged -= OnActiveDeviceChanged;
			}

			cellServices = null;
		}

		/// <summary>
		/// Looks a key up in the common resource service; SelectGroup uses it to turn a group key
		/// into the displayed filter name.
		/// </summary>
		public string Translate(string key)
		{
			return ResourceService.GetString(key);
		}

		/// <summary>
		/// The parameterless overload reads the current selection, so the selection is first
		/// switched to the given controller. It returns false when no UI framework is available to
		/// change the selection.
		/// </summary>
		public bool ViewComponentProposals(IDeviceController controller)
		{
			if (!Equals(GetSelectedController(), controller))
			{
				if (UIFramework == null)
				{
					return false;
				}

				UIFramework.SelectedObject = new SelectionObject(controller);
			}

			return ViewComponentProposals();
		}

		/// <summary>
		/// Computes proposals without showing any dialog. The work is the same as in
		/// ViewComponentProposals: the controller comes from the selection or the active context,
		/// the catalog is ensured, and the auto-configuration logic is asked with the catalog
		/// components and the filtered controllers. It returns an empty list when no controller is
		/// found or the controllers catalog is not loaded. EnsureControllersCatalog may still ask
		/// the user about loading it.
		/// </summary>
		public IEnumerable<ControllerProposal> GetComponentProposals(IDeviceController controller)
		{
			deviceController = GetSelectedController() ?? ActiveDeviceControllerContext.Value as IDeviceController;

			if (deviceController == null)
			{
				return new List<ControllerProposal>();
			}

			if (!EnsureControllersCatalog())
			{
				return new List<ControllerProposal>();
			}

			IMadaServices madaServices = MadaServicesFactory.GetMadaServices(deviceController);

			IMadaAutoConfiguration autoConfigurationLogic = MadaServicesFactory.GetAutoConfigurationProvider(madaServices);

			IList<IControllerComponent> availableComponents = CatalogService.GetElements<IControllerComponent>().ToList();

			var machines = madaServices.GetKinematicMachineSequence(deviceController);

			// -1 marks "no robot". GetAvailableControllers compares this value only with 150, so
			// -1 never triggers that exclusion.
			int requiredBallastResistorPower = -1;

			IKinematicMachine robot = machines.FirstOrDefault(m => m.IsRobot);

			if (robot != null)
			{
				// The robot's required ballast resistor pack parameter is read through the
				// parameters factory, in the controller's environment context.
				requiredBallastResistorPower = this.MadaServicesFactory.GetParameters<IKinematicMachineParametersKrc>(robot, madaServices.EnvironmentContext).RequiredBallastResistorPack.Value;
			}

			// Uses the first robot's supply voltage. When there is no robot, or it reports null,
			// 400 is used.
			var availableControllers = GetAvailableControllers(deviceController, requiredBallastResistorPower, machines.FirstOrDefault(m => m.IsRobot)?.GetSupplyVoltage() ?? 400);

			return autoConfigurationLogic.GetControllerProposals(machines, availableComponents, availableControllers);
		}

		/// <summary>
		/// Interactive variant: builds the same proposal list, shows it in a modal dialog and
		/// applies the chosen proposal. It returns true only when a proposal was applied.
		/// </summary>
		public bool ViewComponentProposals()
		{
			deviceController = GetSelectedController() ?? ActiveDeviceControllerContext.Value as IDeviceController;

			if (deviceController == null)
			{
				return false;
			}

			if (!EnsureControllersCatalog())
			{
				return false;
			}

			IMadaServices madaServices = MadaServicesFactory.GetMadaServices(deviceController);

			IMadaAutoConfiguration autoConfigurationLogic = MadaServicesFactory.GetAutoConfigurationProvider(madaServices);

			IList<IControllerComponent> availableComponents = CatalogService.GetElements<IControllerComponent>().ToList();

			var machines = madaServices.GetKinematicMachineSequence(deviceController);

			int requiredBallastResistorPower = -1;

			IKinematicMachine robot = machines.FirstOrDefault(m => m.IsRobot);

			if (robot != null)
			{
				requiredBallastResistorPower = this.MadaServicesFactory.GetParameters<IKinematicMachineParametersKrc>(robot, madaServices.EnvironmentContext).RequiredBallastResistorPack.Value;
			}

			var availableControllers = GetAvailableControllers(deviceController, requiredBallastResistorPower, machines.FirstOrDefault(m => m.IsRobot)?.GetSupplyVoltage() ?? 400);

			var proposalsList = autoConfigurationLogic.GetControllerProposals(machines, availableComponents, availableControllers);

			// Nothing to offer: the user is told so and nothing is changed.
			if (proposalsList.Count == 0)
			{
				LandaliaMessageBox.Show(Resources.NoProposalExists, Resources.ComponentProposalsHeader, MessageBoxButton.OK, MessageBoxImage.Hand);
				return false;
			}

			ProposalsModel proposalModel  = new ProposalsModel(MadaServicesFactory, madaServices, deviceController, proposalsList);
			var            proposalDialog = new ConfigurationProposalDialog { DataContext = proposalModel };

			// Makes the WPF dialog owned by the application's main window handle, so it stays in
			// front of that window.
			new WindowInteropHelper(proposalDialog).Owner = TheApplication.MainUIParent.Handle;

			// ShowDialog returns bool?, so only an explicit true counts as confirmation, and even
			// then a proposal must have been selected.
			if (proposalDialog.ShowDialog() == true && proposalModel.SelectedProposal != null)
			{
				AssignProposal(deviceController, proposalModel.SelectedProposal);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Shared with callers outside this class. The view model receives this component, the
		/// shared drive-configuration trigger and the given command provider.
		/// </summary>
		public CabinetConfigurationViewModel CreateDriveConfigurationViewModel(IDeviceController controller, ICommandProvider provider)
		{
			return new CabinetConfigurationViewModel(this, controller, MadaServicesFactory, provider, DriveConfigurationChangedTrigger);
		}

		/// <summary>
		/// Applies a proposal inside one object-store transaction. Children marked New are added to
		/// the controller and children marked Remove are deleted; any other child state is left as
		/// is.
		/// </summary>
		internal void AssignProposal(IDeviceController controller, ProposalControllerItem proposal)
		{
			bool anyComponentChanges = false;

			using (OsTrans assignComponentProposal = new OsTrans(ObjectStore, "AssignComponentProposal"))
			{
				IAddControllerComponentCommand    addCommand = CommandProvider.GetCommand<IAddControllerComponentCommand>(ObjectStore);
				IDeleteControllerComponentCommand deleteCommand = CommandProvider.GetCommand<IDeleteControllerComponentCommand>(ObjectStore);

				foreach (ProposalComponentItem child in proposal.Children)
				{
					switch (child.State)
					{
							case ProposalItemState.New:
								addCommand.Execute(controller, child.Component);
								anyComponentChanges = true;
								break;
							case ProposalItemState.Remove:
								deleteCommand.Execute(child.Component);
								anyComponentChanges = true;
								break;
					}
				}

				// The controller is swapped for the proposed one only when the proposal itself has
				// the Unchanged state.
				if (proposal.State == ProposalItemState.Unchanged)
				{
					CommandProvider.GetCommand<IChangeControllerCommand>(ObjectStore).Execute(controller, proposal.ControllerProposal.ProposedController);
				}

				// EndUpdate is called before the using block disposes the transaction.
				assignComponentProposal.EndUpdate();
			}

			// When at least one component was added or removed, the recorded transactions of the
			// current transaction domain are cleared after the transaction ends.
			if (anyComponentChanges)
			{
				ObjectStore.CurrentTransactionDomain.ClearTransactions();
			}
		}

		/// <summary>
		/// Filters the catalog controllers into candidates for replacing the given controller. It
		/// keeps the same type family and the same generation, then drops size classes that do not
		/// fit. Example: a small size controller at supply voltage 400 loses the compact and small
		/// size 2 entries. At 230 the same controller matches none of the branches and keeps every
		/// candidate.
		/// </summary>
		internal ICollection<IDeviceController> GetAvailableControllers(IDeviceController controller, int robotRequiredBallastResistorPower, int supplyVoltage)
		{
			// A type starting with "V" keeps only catalog entries starting with "V"; any other
			// type keeps only entries starting with "K".
			var controllers = controller.ControllerType.StartsWith("V") ? CatalogService.GetElements<IDeviceController>().Where(c => c.ControllerType.StartsWith("V")).ToList() : CatalogService.GetElements<IDeviceController>().Where(c => c.ControllerType.StartsWith("K")).ToList();

			controllers = controllers.Where(c => c.GetControllerGeneration().Equals(controller.GetControllerGeneration())).ToList();

			if (controller.ControllerType == null)
			{
				return controllers;
			}

			// The checks are an else-if chain, so only the first matching rule removes anything.
			if (IsSmallSizeController(controller) && supplyVoltage != 230)
			{
				RemoveControllers(controllers, IsCompactController);
				RemoveControllers(controllers, IsSmallSize2Controller);
			}
			else if (IsSmallSize2Controller(controller) && supplyVoltage != 230)
			{
				RemoveControllers(controllers, IsCompactController);
				RemoveControllers(controllers, IsSmallSizeController);
			}
			else if (IsCompactController(controller))
			{
				RemoveControllers(controllers, IsSmallSizeController);
				RemoveControllers(controllers, IsSmallSize2Controller);
			}
			else if (robotRequiredBallastResistorPower == 150 && supplyVoltage != 230)
			{
				RemoveControllers(controllers, IsSmallSizeController);
			}

			return controllers;
		}

		/// <summary>
		/// Compact means Gen2 or Gen3. Gen4 extra small variants are counted as small size classes
		/// instead.
		/// </summary>
		private static bool IsCompactController(IDeviceController controller)
		{
			return controller.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.CompactGen2) || controller.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.CompactGen3);
		}

		private static bool IsSmallSize2Controller(IDeviceController controller)
		{
			return controller.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.SmallSizeP06Cabinet) || controller.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.CompactGen4ExtraSmallSize2);
		}

		/// <summary>
		/// Walks from the end so that RemoveAt does not shift indexes that have not been visited
		/// yet.
		/// </summary>
		private static void RemoveControllers(IList<IDeviceController> controllers, Func<IDeviceController, bool> shouldRemove)
		{
			for (int i = controllers.Count - 1; i >= 0; i--)
			{
				if (shouldRemove.Invoke(controllers[i]))
				{
					controllers.RemoveAt(i);
				}
			}
		}

		private CommandStates CanExportMachine()
		{
			// Export of a kinematic is offered only when exactly the selected object is a
			// kinematic machine.
			return GetSelectedDomainObject() is IKinematicMachine ? CommandStates.Active : CommandStates.Invisible;
		}

		private CommandStates CanExportTool()
		{
			// A tool here means any selected physical object that is not a kinematic machine.
			var physicalObject = GetSelectedDomainObject() as IPhysicalObject;

			return physicalObject != null && !(physicalObject is IKinematicMachine) ? CommandStates.Active : CommandStates.Invisible;
		}

		/// <summary>
		/// Active only when the selection maps to a machine, kinematic node or drive whose machine
		/// meets the minimal machine-data version.
		/// </summary>
		private CommandStates CanOpenActualMachineDataEditor()
		{
			var selectedObject = GetSelectedDomainObject();
			var madaObject     = GetMadaObject(selectedObject);

			if (madaObject == null)
			{
				return CommandStates.Invisible;
			}

			var machine = madaObject.GetMachine();

			if (machine != null && ElementVersionCheck.HasMinimalMadaVersion(machine))
			{
				return CommandStates.Active;
			}

			return CommandStates.Invisible;
		}

		/// <summary>
		/// Writes the shared deviceController. The state is Invisible for a missing or out-of-date
		/// controller, or for one whose firmware is below the minimum.
		/// </summary>
		private CommandStates CanOpenDriveConfiguration(object windowContext, params object[] args)
        {
			deviceController = GetSelectedController(args);

			if (deviceController == null || deviceController.IsOutOfDate || !ElementVersionCheck.HasMinimalRequiredFirmwareVersion(deviceController))
			{
				return CommandStates.Invisible;
			}

			return CommandStates.Active;
		}

		/// <summary>
		/// Delegates the state to the legacy editor command when one is registered; otherwise the
		/// command is Invisible.
		/// </summary>
		private CommandStates CanOpenLegacyMachineDataEditor(object context, params object[] parameters)
		{
			if (LegacyMadaConfigCommand == null)
			{
				return CommandStates.Invisible;
			}

			return LegacyMadaConfigCommand.Command.GetCommandState(context, parameters);
		}

		/// <summary>
		/// Decision tree. With no controller, only the catalog editor tool may still open the
		/// editor, subject to the selection check. A controller with unknown (null) firmware or
		/// sufficient firmware uses the current editor's state. Older firmware uses the legacy
		/// command's state.
		/// </summary>
		private CommandStates CanOpenMachineDataEditor(object context, params object[] parameters)
		{
			var controller = GetSelectedController(parameters);

			if (controller == null)
			{
				if (TheApplication.CurrentToolGuid == KnownTools.CatalogEditor)
				{
					return CanOpenActualMachineDataEditor();
				}

				return CommandStates.Invisible;
			}

			if (controller.FirmwareVersion == null || ElementVersionCheck.HasMinimalRequiredFirmwareVersion(controller))
			{
				return CanOpenActualMachineDataEditor();
			}

			return CanOpenLegacyMachineDataEditor(context, parameters);
		}

		/// <summary>
		/// Runs once the framework has started. It registers the merge-manager and
		/// progress-reporter factories as container singletons and hooks the solution lifecycle
		/// events.
		/// </summary>
		private void ComponentFrameworkStartupCompleted(object sender, EventArgs e)
		{
			TypeLoader.Register<IMadaMergeManagerFactory, MadaMergeManagerFactory>().WithLifetime(Lifetime.Singleton);
			TypeLoader.Register<IProgressReporterFactory, ProgressReporterFactory>().WithLifetime(Lifetime.Singleton);

			// Reading UIFramework performs its lazy lookup now and stores the result.
			uiFramework = UIFramework;

			ObjectStore.Solution.SolutionSaving += OnSolutionSaving;
			ObjectStore.Solution.SolutionClosed += OnSolutionClosed;

			this.AtomsServices.InitializeOpenedSolution += OnInitializeOpenedSolution;
		}

		/// <summary>
		/// Small size means SmallSize or CompactGen4ExtraSmallSize. Small size 2 is the P06 cabinet
		/// and CompactGen4ExtraSmallSize2.
		/// </summary>
		private static bool IsSmallSizeController(IDeviceController controller)
		{
			return controller.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.SmallSize) || controller.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.CompactGen4ExtraSmallSize);
		}

		/// <summary>
		/// Unhooks the solution events and the framework events hooked during startup and
		/// initialization.
		/// </summary>
		private void ComponentFrameworkTerminated(object sender, EventArgs e)
		{
			ObjectStore.Solution.SolutionSaving -= OnSolutionSaving;
			ObjectStore.Solution.SolutionClosed -= OnSolutionClosed;
			ObjectStore.Solution.SolutionOpened -= OnInitializeOpenedSolution;

			ComponentFramework.StartupCompleted -= ComponentFrameworkStartupCompleted;
			ComponentFramework.Terminated       -= ComponentFrameworkTerminated;
		}

		/// <summary>
		/// Builds the editor caption. A kinematic node is shown by its identifier instead of its
		/// display name. The machine title format is used without a controller, and the axis title
		/// format, which includes the controller name, is used when there is one.
		/// </summary>
		private string ComputeName(IDeviceController controller, INamedDomainObject madaObject)
		{
			var name = madaObject.DisplayName;

			if (madaObject is IKinematicNode node)
			{
				name = node.GetIdentifier();
			}

			if (controller == null)
			{
				return string.Format(Resources.MachineConfigurationEditorTitle, name);
			}

			return string.Format(Resources.AxisConfigurationEditorTitle, controller.DisplayName, name);
		}

		private void ExportMachine()
		{
			// GetImportExportFilter is lazy, so First builds only the machines kinematics filter;
			// its format name picks the wizard page.
			var filter = GetImportExportFilter().First();

			if (GetService(typeof(IWizardProvider)) is IWizardProvider provider)
			{
				// The wizard is keyed by this component's full type name and starts with the
				// current selection.
				provider.ShowWizard(GetType().FullName, filter.FormatName, GetSelectedDomainObject());
			}
		}

		private void ExportTool()
		{
			var filter = new KinematicsExportFilter(this, ExportTypeFilters.Tools);

			if (GetService(typeof(IWizardProvider)) is IWizardProvider provider)
			{
				provider.ShowWizard(GetType().FullName, filter.FormatName, GetSelectedDomainObject());
			}
		}

		/// <summary>
		/// Hooked by OpenView. It unsubscribes itself and disposes the hosted control when that
		/// control is disposable.
		/// </summary>
		private void FrameOnClosed(object sender, EventArgs eventArgs)
		{
			if (sender is IEditorFrame2 frame)
			{
				frame.Closed -= FrameOnClosed;

				if (((IFrameworkWindow2) frame).Control is IDisposable disposable)
				{
					disposable.Dispose();
				}
			}
		}

		/// <summary>
		/// Hooked by OpenCurrentMachineEditor. Unsaved edits are undone rather than saved, the view
		/// is force-closed, and the view model is disposed on every closing request. The cast
		/// assumes that the frame hosts a MadaConfigurationMainView.
		/// </summary>
		private void FrameOnClosing(object sender, CancelEventArgs e)
		{
			if (sender is IEditorFrame2 frame)
			{
				var      madaConfigView = (MadaConfigurationMainView) ((IFrameworkWindow2) frame).Control;
				MadaConfigurationViewModelWorkVisual vm = madaConfigView.MadaViewModel;

				if (vm.IsDirty)
				{
					vm.UndoChanges();
					madaConfigView.ForceClose();
				}

				vm.Dispose();
			}
		}

		/// <summary>
		/// Resolution order: the object itself when it is a controller, a kinematic machine's own
		/// controller, a direct parent controller, then recursion up the parent chain. It returns
		/// null when the chain ends without a controller.
		/// </summary>
		private IDeviceController GetController(IDomainObject domainObject)
		{
			if (domainObject is IDeviceController)
			{
				return domainObject as IDeviceController;
			}

			if (domainObject is IKinematicMachine kin)
			{
				return kin.Controller;
			}

			if (domainObject.Parent == null)
			{
				return null;
			}
			
			var parentContextController = domainObject.Parent as IDeviceController;
			
			if (parentContextController != null)
			{
				return parentContextController;
			}

			return GetController(domainObject.Parent);
		}

		/// <summary>
		/// Subscribed only after a solution has been opened. When a kinematic machine is added to
		/// the cell's active devices, its missing brake-before parameters are filled in one
		/// transaction.
		/// </summary>
		private void OnActiveDeviceChanged(object sender, BelneVel.AtomsServices.Interfaces.DeviceControllerServices.ControllerChildsChangedEventArgs<IActiveDevice> args)
		{
			if (args.ListChangedType == ListChangedType.ItemAdded)
			{
				// ElementAtOrDefault yields null for an index outside the list, so the type
				// pattern then fails and nothing happens.
				if (args.CurrentValues.ElementAtOrDefault(args.NewIndex) is IKinematicMachine machine)
				{
					var environmentContext = new WorkVisualEnvironmentContext(machine.Controller);
					var ap = PropertiesAccessorFactory.GetInstance(ObjectStore);
					var arm = AccessRightsManager.GetInstance(ObjectStore, this.ComponentFramework) as IAccessRightsManager;
					var pf = new ParametersFactory(ap, arm);

					using (OsTrans osTrans = new OsTrans(ObjectStore, "SetMissingBrakeBeforeParameters"))
					{
						BrakeBeforeParameter.SetMissingBrakeBeforeParameters(pf, machine, environmentContext);

						osTrans.EndUpdate();
					}
				}
			}
		}

		/// <summary>
		/// Narrows a selection to the object kinds the machine data editor accepts: a machine, a
		/// kinematic node or a drive. Anything else yields null.
		/// </summary>
		private INamedDomainObject GetMadaObject(INamedDomainObject selectedObject)
		{
			if (selectedObject is IKinematicMachine kinematicMachine)
			{
				return kinematicMachine;
			}

			if (selectedObject is IKinematicNode kinematicNode)
			{
				return kinematicNode;
			}

			if (selectedObject is IDrive drive)
			{
				return drive;
			}

			return null;
		}

		/// <summary>
		/// Runs when a solution is initialized, and only when a cell exists. It fills missing
		/// brake-before parameters for every kinematic machine on each controller that is not out
		/// of date.
		/// </summary>
		private void OnInitializeOpenedSolution(object sender, EventArgs args)
		{
			if (this.AtomsServices.TheCell != null)
			{
				// The dirty flag is recorded first, so the step below can tell whether only this
				// pass changed the solution.
				bool isDirty = ObjectStore.Solution.IsDirty;

				var ap = PropertiesAccessorFactory.GetInstance(ObjectStore);
				var arm = AccessRightsManager.GetInstance(ObjectStore, this.ComponentFramework) as IAccessRightsManager;
				var pf = new ParametersFactory(ap, arm);

				foreach (IDeviceController controller in CellServices.Cell.DeviceControllers.Where(c => !c.IsOutOfDate))
				{
					var environmentContext = new WorkVisualEnvironmentContext(controller);

					foreach (IKinematicMachine machine in controller.ActiveDevices.OfType<IKinematicMachine>())
					{
						// Each machine gets its own transaction, so parameters set on earlier
						// machines are committed separately.
						using (OsTrans osTrans = new OsTrans(ObjectStore, "SetMissingBrakeBeforeParameters"))
						{
							BrakeBeforeParameter.SetMissingBrakeBeforeParameters(pf, machine, environmentContext);

							osTrans.EndUpdate();
						}
					}
				}

				// Saves the solution only when it was clean before and this pass made it dirty, so
				// opening it does not leave it marked as modified.
				if (!isDirty && ObjectStore.Solution.IsDirty)
				{
					ObjectStore.Solution.Save();
				}

				// From now on, newly added machines are handled by OnActiveDeviceChanged;
				// OnSolutionClosed removes this handler again.
				CellServices.CellActiveDevicesChanged += OnActiveDeviceChanged;
			}

		}

		/// <summary>
		/// Resolution order: a controller passed as the first command argument, then the selected
		/// domain object, then the parent of a selected StringWrapper. The found object is then
		/// mapped to its controller through GetController. It returns null when the selection is
		/// not a SelectionObject or nothing resolves.
		/// </summary>
		private IDeviceController GetSelectedController(object[] args = null)
		{
			if (args != null && args.Length > 0)
			{
				var ctrl = args[0] as IDeviceController;

				if (ctrl != null)
				{
					return ctrl;
				}
			}

			var selectionObject = UIFramework.SelectedObject as SelectionObject;

			if (selectionObject == null)
			{
				return null;
			}

			var selectedDomainObject = selectionObject.SelectedObject as IDomainObject;

			if (selectedDomainObject == null)
			{
				var visualizer = selectionObject.SelectedObject as StringWrapper;

				if (visualizer != null)
				{
					selectedDomainObject = visualizer.ParentObject;
				}

				if (selectedDomainObject == null)
				{
					return null;
				}
			}

			return GetController(selectedDomainObject);
		}

		private INamedDomainObject GetSelectedDomainObject()
		{
			var selectionObject = UIFramework.SelectedObject as SelectionObject;

			if (selectionObject == null)
			{
				return null;
			}

			// Returns null when there is no SelectionObject or when the single selected item is
			// not a named domain object.
			return selectionObject.GetSingleSelectedObject() as INamedDomainObject;
		}

		/// <summary>
		/// Hooked on each object opened in the machine editor. When that object is updated, every
		/// generic-document editor whose identifier is that object is closed without the usual
		/// check.
		/// </summary>
		private void IdentifierObjectChanged(object sender, ObjectChangedEventArgs e)
		{
			if (e.AlterationType == AlterationType.Update)
			{
				var genericDocumentEditors = UIFramework.Editors.Where(editor => editor.Document is GenericDocument).ToList();

				foreach (IEditorFrame2 editor in genericDocumentEditors)
				{
					var g = editor.Document as GenericDocument;

					if (g != null && g.DocumentIdentifier.Equals(sender))
					{
						editor.CloseWithoutCheck();
					}
				}
			}
		}

		/// <summary>
		/// Before the solution is saved, each machine data editor holding unsaved edits saves its
		/// view model, so those edits go out with the solution.
		/// </summary>
		private void OnSolutionSaving(object sender, SolutionCancelEventArgs solutionCancelEventArgs)
		{
			var documents = UIFramework.Editors.Where(f => f.Control is MadaConfigurationMainView).Select(frame => frame.Document);

			foreach (var document in documents)
			{
				var madaEditor = document as GenericDocument;

				if (madaEditor != null)
				{
					var madaConfigurationViewModelWorkVisual = (MadaConfigurationViewModelWorkVisual) madaEditor.ViewModel;

					if (madaConfigurationViewModelWorkVisual.IsDirty)
					{
						madaConfigurationViewModelWorkVisual.Save();
					}
				}
			}
		}

		/// <summary>
		/// Reuses an open editor for the same object, applying the group if one is given, or builds
		/// a view model, view and editor window for it. A null object opens nothing.
		/// </summary>
		private void OpenCurrentMachineEditor(INamedDomainObject madaObject, IDeviceController controller, string groupName = null)
		{
			if (madaObject == null)
			{
				return;
			}

			if (TryActivateEditor(madaObject, groupName))
			{
				return;
			}

			var      machine   = madaObject.GetMachine();
			string   name      = ComputeName(controller, madaObject);
			// The view model shares this component's site and its machine-data trigger, so
			// analyzers listening to GetTriggers see its changes.
			var      viewModel = new MadaConfigurationViewModelWorkVisual(machine, madaObject) { Site = this.Site, MadaConfigurationChangedTrigger = this.MadaConfigurationChangedTrigger };
			var      view      = new MadaConfigurationMainView(viewModel);
			var      editor    = UIFramework.OpenEditorWindow("madaconfigurationeditor", view);

			// The document is keyed by the edited object; TryActivateEditor and
			// IdentifierObjectChanged match editors on that key.
			editor.Document = new GenericDocument(viewModel, madaObject);
			madaObject.ObjectChanged += IdentifierObjectChanged;

			editor.Caption = name;
			editor.IconName = "configureMada";
			editor.Closing += FrameOnClosing;
			// The group is selected only after EndInit, once the editor is set up.
			editor.EndInit();
			SelectGroup(viewModel, groupName);
		}

		/// <summary>
		/// When the active-controller context does not already hold the resolved controller, it is
		/// activated through the tool mediator command. Without a command manager, nothing opens.
		/// </summary>
		private void OpenDriveConfiguration(object windowContext, params object[] args)
		{
			deviceController = GetSelectedController(args);
			IContext contr = ActiveDeviceControllerContext;

			ISyritiaCommandManager commandManager = GetService(typeof(ISyritiaCommandManager)) as ISyritiaCommandManager;

			if (contr.Value == null || !contr.Value.Equals(deviceController))
			{
				if (commandManager != null)
				{
					commandManager.GetCommandInfo("BelneVel.ToolMediatorComponent.ActivateController").Command.Execute(null, new object[] { deviceController });
				}
				else
				{
					return;
				}
			}
			
			// The command provider is looked up again here instead of being read from the cached
			// property, and the field is overwritten with the result.
			commandProvider = GetService(typeof(ICommandProvider)) as ICommandProvider;

			if (commandProvider == null)
			{
				return;
			}

			var viewModel = CreateDriveConfigurationViewModel(deviceController, commandProvider);
			var view = new CabinetConfigurationView(this, viewModel);

			OpenView(view, "CabinetConfigurationView", "configureKRC4");
		}

		private void OpenLegacyMadaConfig(INamedDomainObject madaObject)
		{
			if (LegacyMadaConfigCommand != null && madaObject != null)
			{
				// The object is only checked for null; the legacy command runs with no arguments.
				LegacyMadaConfigCommand.Command.Execute(null);
			}
		}

		/// <summary>
		/// Routes to the legacy editor when the controller has a known firmware version below the
		/// minimum; otherwise the current editor opens. Version conflicts are logged only when the
		/// exception is localized, and every other exception goes to the debug log.
		/// </summary>
		private void OpenMaschineDataEditor(INamedDomainObject namedDomainObject, string groupName = null)
		{
			try
			{
				var madaObject = GetMadaObject(namedDomainObject);
				var controller = GetController(madaObject ?? namedDomainObject);

				if (controller != null && controller.FirmwareVersion != null && !ElementVersionCheck.HasMinimalRequiredFirmwareVersion(controller))
				{
					OpenLegacyMadaConfig(madaObject);
					return;
				}

				OpenCurrentMachineEditor(madaObject, controller, groupName);
			}
			catch (CatalogElementVersionConflictException converglictException)
			{
				if (converglictException.IsLocalized)
				{
					Logger.Error(converglictException.Message);
					Logger.Error(converglictException.StackTrace);

					MessageLogger.Write(AllMessages, converglictException);
				}
			}
			catch (Exception exc)
			{
				DebugLogger.WriteError(exc);
			}
		}

		/// <summary>
		/// Three outcomes: the catalog is already loaded (true); the catalog file exists in the
		/// catalogs path and the user agrees to add it (true, and the catalog is added); otherwise
		/// false, after a message or a declined prompt.
		/// </summary>
		private bool EnsureControllersCatalog()
		{
			if (CatalogService.ContainsCatalog("LandaliaControllers"))
			{
				return true;
			}

			var path = Path.Combine(CatalogService.GetCatalogsPath(), CatalogService.GetCatalogNameWithExtension("LandaliaControllers"));

			if (File.Exists(path))
			{
				if (LandaliaMessageBox.Show(Resources.ControllersCatalogIsRequiredForComponentProposalWithAdd, Resources.ComponentProposalsHeader, MessageBoxButton.YesNo, MessageBoxImage.Hand) == MessageBoxResult.Yes)
				{
					CatalogService.AddCatalog(path);
					return true;
				}

				return false;
			}

			LandaliaMessageBox.Show(Resources.ControllersCatalogIsRequiredForComponentProposal, Resources.ComponentProposalsHeader, MessageBoxButton.OK, MessageBoxImage.Hand);

			return false;
		}

		/// <summary>
		/// Command entry point; with nothing selected it does nothing.
		/// </summary>
		private void OpenMaschineDataEditorForSelectedObject(object context, params object[] parameters)
		{
			var selectedObject = GetSelectedDomainObject();

			if (selectedObject == null)
			{
				return;
			}

			OpenMaschineDataEditor(selectedObject);
		}

		/// <summary>
		/// Keeps a single window per control type: an existing window of that type is activated and
		/// the new control is discarded. The caption is the resource string looked up by the title
		/// key.
		/// </summary>
		private void OpenView(FrameworkElement control, string title, string iconName)
		{
			if (control == null)
			{
				return;
			}

			IEditorFrame2 frame = UIFramework.Editors.FirstOrDefault(x => x?.Control?.GetType() == control.GetType());

			if (frame != null)
			{
				frame.Activate();
				return;
			}

			try
			{
				var editor = UIFramework.OpenEditorWindow(title, control);

				editor.Caption = Resources.ResourceManager.GetString(title);

				if (iconName != null)
				{
					editor.IconName = iconName;
				}

				editor.EndInit();
				// Hooked so that FrameOnClosed can dispose the control when the window closes.
				editor.Closed += FrameOnClosed;
			}
			catch (Exception exc)
			{
				DebugLogger.WriteError(exc);
			}
		}

		private void Redo()
		{
		}

		/// <summary>
		/// Translates the group key and selects the filter item whose name matches exactly. A
		/// missing view model, no selected item, a null group or no matching filter leave the
		/// selection unchanged.
		/// </summary>
		private void SelectGroup(MadaConfigurationViewModelWorkVisual vm, string groupName)
		{
			if (vm != null && vm.SelectedItem != null && groupName != null)
			{
				string translatedName = Translate(groupName);

				var filterItem = vm.SelectedItem.GroupsFilter.FilterItems.FirstOrDefault(f => f.Name.Equals(translatedName));

				if (filterItem != null)
				{
					vm.SelectedItem.GroupsFilter.Select(filterItem);
				}
			}
		}

		/// <summary>
		/// Matches by document identifier and view model type, so generic documents of other
		/// editors for the same object are skipped. It returns true after activating the first
		/// match.
		/// </summary>
		private bool TryActivateEditor(INamedDomainObject madaObject, string groupName = null)
		{
			foreach (IEditorFrame2 f in UIFramework.Editors)
			{
				var madaEditor = f.Document as GenericDocument;

				if (madaEditor != null && madaEditor.DocumentIdentifier.Equals(madaObject) && madaEditor.ViewModel is MadaConfigurationViewModelWorkVisual)
				{
					f.Activate();

					if (groupName != null)
					{
						MadaConfigurationViewModelWorkVisual vm = madaEditor.ViewModel as MadaConfigurationViewModelWorkVisual;

						SelectGroup(vm, groupName);
					}

					return true;
				}
			}

			return false;
		}

		private void Undo()
		{
		}

		/// <summary>
		/// Cached per cell and cleared in OnSolutionClosed; the next access resolves the services
		/// for the current cell.
		/// </summary>
		internal ICellServices CellServices
		{
			get
			{
				return this.cellServices ?? (cellServices = this.AtomsServices.GetCellServices(this.AtomsServices.TheCell));
			}
		}

		/// <summary>
		/// This component is registered as a singleton first, so the analyzer created by the
		/// container can receive it. Only the name "ComponentProposalAnalyzer" yields an analyzer;
		/// every other name returns null.
		/// </summary>
		public IProjectAnalyzer GetAnalyzer(BelneVel.ProjectAnalysis.Ioc.IContainer container, string name)
		{
			container.Register(this).WithLifetime(BelneVel.ProjectAnalysis.Ioc.Lifetime.Singleton);

			switch (name)
			{
					case "ComponentProposalAnalyzer":
						return container.Create<ComponentProposalAnalyzer>();
			}

			return null;
		}

		/// <summary>
		/// Editors of this component are opened directly through OpenEditorWindow, so both factory
		/// overloads return null.
		/// </summary>
		[CanBeNull]
		public IEditorFrame2 CreateEditor(string documentType, IDocument2 document)
		{
			return null;
		}

		[CanBeNull]
		public IEditorFrame2 CreateEditor(string documentType)
		{
			return null;
		}

		void IEditorFactory2.EndInit(IEditorFrame2 editorFrame)
		{
		}

		void IEditorFactory2.UpdateDocument(IEditorFrame2 editorFrame)
		{
		}

		/// <summary>
		/// Lazy iterator: the two kinematics filters, machines then tools, always come first. The
		/// file export and import filters follow only when a cell exists and file logic can be
		/// created. Both file filters share one snapshot list of the cell's controllers.
		/// </summary>
		public IEnumerable<IImportExportFilter> GetImportExportFilter()
		{
			yield return new KinematicsExportFilter(this, ExportTypeFilters.Machines);

			yield return new KinematicsExportFilter(this, ExportTypeFilters.Tools);

			// The property access performs the lazy lookup, so the following uses of the field see
			// the resolved value.
			if (this.AtomsServices == null || atomsServices.TheCell == null)
			{
				yield break;
			}

			if (FileImportExportLogic == null)
			{
				yield break;
			}

			var controllers = atomsServices.TheCell.DeviceControllers.ToList();
			yield return new FileExportFilter(FileImportExportLogic, ResourceService, controllers);
			yield return new FileImportFilter(FileImportExportLogic, MadaServicesFactory, this.GetServiceSafe<IToolBaseManagement>(), ResourceService, controllers);
		}

		/// <summary>
		/// The services factory, parameters factory and additional-axes handling are built anew on
		/// every request. Other types are resolved from the container, and the base component is
		/// used when the container gives nothing.
		/// </summary>
		public object GetService(Type service)
		{
			if (service == typeof(IMadaServicesFactory))
			{
				return new MadaServicesFactory(PropertiesAccessorFactory.GetInstance(ObjectStore), this);
			}

			if (service == typeof(IParametersFactory))
			{
				return new ParametersFactory(PropertiesAccessorFactory.GetInstance(ObjectStore), this.GetServiceSafe<IAccessRightsManager>());
			}

			if (service == typeof(IAdditionalAxesHandling))
			{
				return new AdditionalAxesHandling(ObjectStore, CommandProvider, new MadaServicesFactory(PropertiesAccessorFactory.GetInstance(ObjectStore), this));
			}

			object       resolvedService = null;

			if (service != null && TypeLoader != null)
			{
				resolvedService = TypeLoader.Resolve(service);
			}


			return resolvedService ?? base.GetService(service);
		}

		/// <summary>
		/// Yields the same cached trigger instances that are handed to the editors and the cabinet
		/// view model.
		/// </summary>
		public IEnumerable<IAnalyzerTrigger> GetTriggers(BelneVel.ProjectAnalysis.Ioc.IContainer container)
		{
			yield return MadaConfigurationChangedTrigger;
			yield return DriveConfigurationChangedTrigger;
		}

		#region Properties

		public IContext ActiveDeviceControllerContext
		{
			// The context is found by its registered name and cached after the first lookup.
			get { return this.activeDeviceControllerContext ?? (activeDeviceControllerContext = UIFramework.GetContext("BelneVel.ActiveDeviceController")); }
		}

		public IAtomsServices AtomsServices
		{
			get { return this.atomsServices ?? (atomsServices = GetService(typeof(IAtomsServices)) as IAtomsServices); }
		}

		public override IEnumerable Commands
		{
			get
			{
				// Built once on first access; each entry pairs a command name with its handler
				// and, where given, its state callback.
				return this.commands ?? (this.commands = new Command[]
											{
													new GlobalSyritiaCommand("MadaConfiguration.OpenMadaConfiguration", OpenMaschineDataEditorForSelectedObject, CanOpenMachineDataEditor),
													new GlobalSyritiaCommand("MadaConfiguration.OpenDriveConfiguration", OpenDriveConfiguration,CanOpenDriveConfiguration),
													new GlobalSyritiaCommand("MadaConfiguration.ViewComponentProposals", () => this.ViewComponentProposals(), CanViewComponentProposals),
													new GlobalSyritiaCommand("Edit.Undo", Undo),
													new GlobalSyritiaCommand("Edit.Redo", Redo),
													new GlobalSyritiaCommand("MadaConfiguration.ExportKinematic", ExportMachine, CanExportMachine),
													new GlobalSyritiaCommand("MadaConfiguration.ExportTool", ExportTool, CanExportTool),
											});
			}
		}

		public IDefaultFileProvider DefaultFileProvider
		{
			get { return this.defaultFileProvider ?? (defaultFileProvider = GetService(typeof(IDefaultFileProvider)) as IDefaultFileProvider); }
		}

		/// <summary>
		/// Created on first use and then shared by GetTriggers and every cabinet configuration view
		/// model.
		/// </summary>
		public DriveConfigurationChangedTrigger DriveConfigurationChangedTrigger
		{
			get
			{
				if (driveConfigurationChangedTrigger == null)
				{
					driveConfigurationChangedTrigger = new DriveConfigurationChangedTrigger();
				}

				return driveConfigurationChangedTrigger;
			}
		}

		public IFileImportExportLogic FileImportExportLogic
		{
			// Combines the default file provider, the object store's external files and the UI
			// framework. It is created on first access.
			get { return this.fileImportExportLogic ?? (fileImportExportLogic = new FileImportExportLogic(DefaultFileProvider, new ExternalFiles(ObjectStore), UIFramework)); }
		}

		public CommandInfo LegacyMadaConfigCommand
		{
			get
			{
				// Retried on each access until the command manager resolves.
				if (legacyMadaConfigCommand == null)
				{
					ISyritiaCommandManager manager = GetService(typeof(ISyritiaCommandManager)) as ISyritiaCommandManager;

					if (manager != null)
					{
						legacyMadaConfigCommand = manager.GetCommandInfo(@"BelneVel.MadaConfig.WorkVisualComponent.OpenEditor");
					}
				}

				return legacyMadaConfigCommand;
			}
		}

		public IMadaLogger Logger
		{
			get { return this.logger ?? (logger = MadaLogger.GetInstance()); }
			// The setter replaces the logger used by OpenMaschineDataEditor's error reporting.
			set { this.logger = value; }
		}

		public MadaConfigurationChangedTrigger MadaConfigurationChangedTrigger
		{
			// Shared trigger given to every machine editor view model, created on first access.
			get { return this.madaConfigurationChangedTrigger ?? (madaConfigurationChangedTrigger = new MadaConfigurationChangedTrigger()); }
		}

		public IObjectStore ObjectStore
		{
			get { return this.objectStore ?? (objectStore = GetService(typeof(IObjectStore)) as IObjectStore); }
		}

		public ITransactionService TransactionService
		{
			get { return this.transactionService ?? (transactionService = GetService(typeof(ITransactionService)) as ITransactionService); }
		}

		public IUIFramework2 UIFramework
		{
			get { return this.uiFramework ?? (uiFramework = GetService(typeof(IUIFramework2)) as IUIFramework2); }
		}
		#endregion Properties
	}
}
