/*
 * Keeps an object-store project model in step with a 3D simulation scene by reacting to scene
 * events: components added or removed, layout load, save and close, and robot interfaces
 * connecting or disconnecting. These events create or remove project domain objects (physical
 * objects, kinematic machines and device controllers). A sim component is linked to its domain
 * objects through two path properties stored on the component, and each live pairing is held by a
 * mediator keyed by the domain object's Id. The project is opened lazily on the first added
 * component or loaded layout, and nested layout loads are counted so cleanup and the push of
 * project values into the scene wait for the outermost load. SyncToProject and SyncToSimulation
 * walk every mediator in opposite directions. Saving the layout syncs and saves the project into a
 * folder mapped inside the layout's pack folder, and code generation, export and import build on
 * the same state.
 */
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Caliburn.Micro;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Commands.Implementation;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.MeasurementDataAccessor;
using BelneVel.TransformationService;
using BelneVel.WorkVisualCommonUI.Dialogs.Options.Behavior;
using Landalia.Logging;
using LanviTix.AtomsUtils;
using LanviTix.ObjectStoreMagic.Contracts;
using LanviTix.ObjectStoreMagic.DragDropHighlighting;
using LanviTix.ObjectStoreMagic.FromWoV;
using LanviTix.ObjectStoreMagic.ProjectObjectsMediators;
using LanviTix.ObjectStoreMagic.Properties;
using LanviTix.ObjectStoreMagic.SimObjectsHelpers;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Progress;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using Matrix = TelveVo.Create3D.Matrix;
using IProperty = TelveVo.Create3D.IProperty;

// ReSharper disable StringLiteralTypo

namespace LanviTix.ObjectStoreMagic
{
	// should be transient; not declared in export attribute because class is not public API
	[Export(typeof(IProjectIntegration))]
	public partial class ObjectStoreMagicExtension : IProjectIntegration, IHandle<ActionItemExecutingMessage>, IHandle<ActionItemExecutedMessage>, IHandle<ComponentClonedMessage>
	{
		/// <summary>
		/// Shared by all instances and also handed to DeviceControllerHelper, so both write to the
		/// same log.
		/// </summary>
		private static readonly ILogger Logger = LoggerFactory.GetLogger<ObjectStoreMagicExtension>();

		internal const string ExternalKinematicsCatalogName = "ExternalKinematics";
		/// <summary>
		/// Key into objectStore.Solution.Catalogs from which CreateDeviceControllerForSimRobot
		/// picks a controller entry by display name.
		/// </summary>
		internal const string LandaliaControllersCatalogName = "LandaliaControllers";
		internal const string RobotsCatalogName = "Robots";

		/// <summary>
		/// The path of the device controller corresponding to the component.
		/// </summary>
		internal const string WoVDeviceControllerSystemPathPropertyName = "WoVDeviceControllerSystemPath";

		/// <summary>
		/// The path of the physical object corresponding to the component.
		/// </summary>
		internal const string WoVSystemPathPropertyName = "WoVSystemPath";

		/// <summary>
		/// Name of the layout pack folder that InitializeCurrentPackFolder finds or creates in the
		/// sim world, and also the name of the temp subfolder that the pack folder is mapped to in
		/// ExtractWoVFilesFromLayout.
		/// </summary>
		private const string WoVPackFolderName = "DA9FFF02F2FC";

		/// <summary>
		/// Property path set to true on every kinematic node of a newly created external kinematic
		/// by SetBrakeTestActivePropertiesForExternalKinematics.
		/// </summary>
		private const string BrakeTestActivatedPropertiesRoot = "Mada/Krc/BrakeTestActivated";

		private readonly IApplication application;
		private readonly IAtomsServices atomsServices;
		private readonly ICommandProvider commandProvider;
		private readonly ComponentsProposalAction componentsProposalAction;
		/// <summary>
		/// Read once in the constructor. When the configuration is missing or of another type this
		/// is an empty array, and GetLatestSuggestedVersion then keeps the corrected version
		/// unchanged.
		/// </summary>
		private readonly ControllerVersionConfiguration[] controllerVersionConfigurations;
		private readonly DeviceControllerHelper deviceControllerHelper;
		private readonly IECatHandler eCatHandler;
		private readonly IDragDropHighlighting dragDropHighlighting;
		private readonly KinematicMachineHelper kinematicMachineHelper;
		private readonly IMessageService messageService;
		private readonly Syritia.ObjectStore.IObjectStore objectStore;
		private readonly IProjectHandler projectHandler;
		private readonly ITransformationService transformationService;
		/// <summary>
		/// Assigned by InitializeCurrentPackFolder when the project is opened.
		/// GetWovMappedProjectDirectory dereferences it, so saving and exporting depend on
		/// CheckNeedOpenProject having run first.
		/// </summary>
		private ILayoutPackFolder currentPackFolder;
		/// <summary>
		/// Incremented in OnLayoutLoading and decremented in OnLayoutLoaded, so cleanup runs only
		/// when the outermost of nested loads finishes. A value of zero also marks an added
		/// component as a user addition rather than part of a load. Reset to zero on layout close.
		/// </summary>
		private int loadingRefCount;
		/// <summary>
		/// True between the Paste action's executing and executed messages. While it is set, added
		/// physical objects drop their path properties and CleanUpProject is skipped.
		/// </summary>
		private bool executingPaste;
		/// <summary>
		/// Set by ComponentClonedMessage and cleared by the next HandlePhysicalObjectComponent
		/// call, so it affects one handled component.
		/// </summary>
		private bool executingClone;
		/// <summary>
		/// True until CheckNeedOpenProject opens the project; OnLayoutClosed sets it again.
		/// IsProjectOpen is its negation.
		/// </summary>
		private bool needOpenProject;
		/// <summary>
		/// Once true, components handled later have their path properties cleared first, so they
		/// get new domain objects instead of binding to existing ones. Set after the first
		/// completed load or after an addition outside any load; cleared on layout close.
		/// </summary>
		private bool firstComponentOrLayoutLoadedOnEmptySceneDone;
		private readonly IAtomsResolver atomsResolver;
		/// <summary>
		/// Mediators keyed by domain object Id. The key set also decides what CleanUpProject treats
		/// as still present in the scene.
		/// </summary>
		private readonly IDictionary<long, MediatorBase> mediators = new ConcurrentDictionary<long, MediatorBase>();
		/// <summary>
		/// Controllers whose sim component load was queued on the dispatcher, keyed as '&lt;local
		/// component path&gt;#&lt;controller hash code&gt;' and holding the robot that requested
		/// them. HandleDeviceControllerComponent matches a loaded component's path plus '#' against
		/// these keys to place the component and link it back.
		/// </summary>
		private readonly IDictionary<string, (IDeviceController, IRobot)> toBeProcessedControllers = new Dictionary<string, (IDeviceController, IRobot)>(5);

		/// <summary>
		/// Initializes a new instance of the <see cref="ObjectStoreMagicExtension" /> class.
		/// </summary>
		internal ObjectStoreMagicExtension()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ObjectStoreMagicExtension" /> class.
		/// </summary>
		[ImportingConstructor]
		public ObjectStoreMagicExtension(
			[Import] IApplication application,
			[Import] IMessageService messageService,
			[Import] ISyritiaComponentFramework componentFramework,
			[Import] IProjectHandler projectHandler,
			[Import] IECatHandler eCatHandler,
			[Import] IEventAggregator eventAggregator,
			[Import] IDragDropHighlighting dragDropHighlighting)
		{
			this.application = application;
			this.messageService = messageService;
			this.projectHandler = projectHandler;
			this.eCatHandler = eCatHandler;
			this.dragDropHighlighting = dragDropHighlighting;
			eventAggregator.Subscribe(this);
			SubscribeSimEvents();

			atomsServices = componentFramework.GetService<IAtomsServices>();
			objectStore = componentFramework.GetService<Syritia.ObjectStore.IObjectStore>();

			// Utils is static, so these services are shared by its static helpers, and each
			// constructed instance overwrites them.
			Utils.DomainObjectManager = objectStore.DomainObjectManager;
			Utils.AtomsServices = atomsServices;
			Utils.Application = application;

			atomsResolver = IoC.Get<IAtomsResolver>();

			objectStore.Configuration.DefaultCatalogDirectory = Path.Combine(TheApplication.ApplicationStartupPath, "Catalogs");
			commandProvider = componentFramework.GetService<ICommandProvider>();
			var configService = componentFramework.GetService<Syritia.Components.ISyritiaConfigurationService>();
			kinematicMachineHelper = new KinematicMachineHelper(componentFramework.GetService<BelneVel.MadaConfiguration.Interfaces.IMachineCatalogService>(), objectStore, commandProvider, messageService);
			deviceControllerHelper = new DeviceControllerHelper(eCatHandler, Logger);
			// The project itself is opened later by CheckNeedOpenProject, on the first valid added
			// component or loaded layout.
			needOpenProject = true;
			controllerVersionConfigurations = configService.ReadConfiguration("BelneVel.DeviceController.SuggestedVersions") as ControllerVersionConfiguration[] ?? Array.Empty<ControllerVersionConfiguration>();

			var machineServiceFactory = componentFramework.GetService<BelneVel.MadaConfiguration.Interfaces.IMadaServicesFactory>();
			var catalogService = componentFramework.GetService<ICatalogService>();
			componentsProposalAction = new ComponentsProposalAction(commandProvider, catalogService, machineServiceFactory);
			this.transformationService = componentFramework.GetService<ITransformationService>();
		}

		/// <inheritdoc />
		public bool IsProjectOpen => !needOpenProject;

		/// <inheritdoc />
		public bool IsCodeGenerationRequested { get; private set; }

		/// <inheritdoc />
		public void RequestCodeGeneration(bool immediate, bool throwOnFail, CodeGenerationFilter filter, IProgressReporter progress, System.Threading.CancellationToken cancellationToken)
		{
			// The flag is set even for non-immediate requests. A later immediate request acts on
			// it through CheckNeedCodeGeneration.
			IsCodeGenerationRequested = true;
			if (!immediate)
			{
				return;
			}

			// While the simulation is active or running, the flag stays set, so a later immediate
			// request can still run the generation.
			if (SimulationIsRunning())
			{
				if (throwOnFail)
				{
					throw new InvalidOperationException(Resources.CodeGenerationCannotRunWhenSimulationIsRunning);
				}

				LogMessage(Resources.CodeGenerationCannotRunWhenSimulationIsRunning);
				return;
			}

			CheckNeedCodeGeneration(filter, throwOnFail, progress, cancellationToken);
		}

		/// <inheritdoc />
		public void RequestCodeGeneration(bool immediate, bool throwOnFail, IProgressReporter progress, System.Threading.CancellationToken cancellationToken)
		{
			RequestCodeGeneration(immediate, throwOnFail, CodeGenerationFilter.None, progress, cancellationToken);
		}

		/// <inheritdoc />
		public void SyncToProject()
		{
			// One transaction covers the geometry update, the component proposals and all
			// mediators, and EndUpdate commits them together.
			using (OsTrans trans = new OsTrans(objectStore, "Synchronize project"))
			{
				// All world components are passed in; those without a linked physical object are
				// skipped inside.
				UpdateProjectGeometricRelations(application.World.Components);
				ApplyComponentProposals();
				foreach (MediatorBase mediator in mediators.Values)
				{
					// A failing mediator is reported and skipped, so the remaining mediators still
					// sync.
					try
					{
						mediator.ApplySimValuesToObjectStore();
					}
					catch (Exception ex)
					{
						LogMessage("Error in ApplySimValuesToObjectStore" + Environment.NewLine + ex.Message);
						Logger.Warn($"Error in ApplySimValuesToObjectStore{Environment.NewLine}{ex}");
					}
				}

				trans.EndUpdate();
			}
		}

		/// <inheritdoc />
		public void SyncToSimulation(bool overwriteSceneInfo)
		{
			// Project values are never pushed into the scene while the simulation is active or
			// running.
			if (SimulationIsRunning())
			{
				return;
			}

			foreach (MediatorBase mediator in mediators.Values)
			{
				Logger.Debug($"ApplyObjectStoreValuesToSim for mediator: '{mediator}'");

				try
				{
					mediator.ApplyObjectStoreValuesToSim(overwriteSceneInfo);
				}
				catch (Exception ex)
				{
					LogMessage("Error in ApplyObjectStoreValuesToSim" + Environment.NewLine + ex.Message);
					Logger.Warn($"Error in ApplyObjectStoreValuesToSim{Environment.NewLine}{ex}");
				}
			}
		}

		/// <inheritdoc />
		public void Handle(ActionItemExecutingMessage message)
		{
			// Paste is tracked by action id; the executed message clears the flag again.
			if (message.ActionItem?.Id == "Paste") executingPaste = true;
		}

		/// <inheritdoc />
		public void Handle(ActionItemExecutedMessage message)
		{
			if (message.ActionItem?.Id == "Paste") executingPaste = false;
		}

		/// <inheritdoc />
		public void Handle(ComponentClonedMessage message)
		{
			// A message with a null component also clears the flag.
			executingClone = message.Component != null;
		}

		private static Matrix GetGeometricStateOffset(IPhysicalObject physicalObject, ISimComponent simComponent)
		{
			// component is not connected to a parent in robot tree
			var simComponentTransformation = simComponent.TransformationInReference;

			// component is a kinematic machine
			if (physicalObject is IKinematicMachine kinematicMachine)
			{
				// A robot's offset is either the inverse of its robot-world node placement or,
				// when it stands on a positioner, the positioner's B and C angles alone.
				if (kinematicMachine.IsRobot)
				{
					var robotController = simComponent.GetRobot().RobotController;
					var robotPositioner = robotController.GetRobotPositioner();
					if (robotPositioner == null)
					{
						// Without a positioner, the robot world node's placement in its reference
						// frame is inverted.
						return robotController.RobotWorldNode.TransformationInReference.Inverse();
					}

					// Project uses abstract "world" CF for robot positioners, angles other than C and B
					// are usually the same in both world CFs.
					var frame = robotPositioner.TransformationInWorld.ToAtomsFrame();
					// Example: a positioner world frame with A=30, B=10, C=5 at any XYZ yields
					// Frame(0,0,0,0,10,5), which drops the translation and the A angle.
					return new Frame(0d, 0d, 0d, 0d, frame.B, frame.C).ToMatrix();
				}

				// then it is an external kinematic
				var deviceController = kinematicMachine.Controller;
				// Takes the first robot among the controller's active devices and its sim
				// component. The result is null when there is no controller, no robot, or no sim
				// component for the robot, and the absolute offset is then used.
				var parentSimRobotComponent = deviceController?.ActiveDevices.FirstOrDefault(d => d is IKinematicMachine { IsRobot: true })?.GetSimComponent();

				if (parentSimRobotComponent == null)
				{
					// the robot is not in the simulation tree, so the external kinematic uses the absolute offset
					return simComponentTransformation;
				}

				var simRobot = parentSimRobotComponent.GetRobot()?.RobotController;
				// When this component is the robot's positioner, the default end node's first
				// frame and first state are refreshed from the TFLA3_ and TA1KR_ decomposed
				// properties as a side effect. Only then is the robot world inverse returned.
				if (simRobot?.GetRobotPositioner() == simComponent)
				{
					var defaultNode = kinematicMachine.DefaultEndNode();
					defaultNode.GeometricFrames.First().Offset = GetPositionFromDecomposedVariable(simComponent, "TFLA3_");
					defaultNode.GeometricStates[0].Offset = GetPositionFromDecomposedVariable(simComponent, "TA1KR_");
					return simRobot.RobotWorldNode.TransformationInReference.Inverse();
				}

				return simComponent.TransformationInWorld.ToRobotWorld(parentSimRobotComponent.GetRobot().RobotController);
			}

			// the physical object is not a kinematic machine and is not part of the robot tree, so the offset is in world CF
			return simComponentTransformation;
		}

		private static string GetLayoutName(Uri uri)
		{
			// Example: a layout at '.../My+Cell.vcmx' gives 'My Cell', because '+' becomes a space
			// before the extension is stripped. A null uri, as for an unsaved layout, gives
			// 'unnamed'.
			return uri == null ? "unnamed" : Path.GetFileNameWithoutExtension(uri.LocalPath.Replace('+', ' '));
		}
		
		private static TelveVo.eCatalogue.DataModel.Data.Entities.Item GetMetadataForComponent(string vcmPath)
		{
			if (!string.IsNullOrWhiteSpace(vcmPath))
			{
				try
				{
					// Paths starting with 'vcid:' and paths not found on disk are not read. Read
					// failures are swallowed, so callers always receive a non-null Item, empty
					// when nothing was read.
					if (!vcmPath.StartsWith("vcid:", StringComparison.InvariantCultureIgnoreCase) && File.Exists(vcmPath))
					{
						return TelveVo.eCatalogue.DataModel.FileIO.FileMetadataReader.GetMetadataItem<TelveVo.eCatalogue.DataModel.Data.Entities.Item>(vcmPath);
					}
				}
				catch (Exception)
				{
					// It's impossible to read this metadata if the .vcmd is not browsable, no sense to even log it
				}
			}

			return new TelveVo.eCatalogue.DataModel.Data.Entities.Item();
		}

		private static Frame GetPositionFromDecomposedVariable(IPropertyContainer simComponent, string variablePattern)
		{
			// For pattern 'TA1KR_' this reads TA1KR_A, TA1KR_B, TA1KR_C and TA1KR_P. B and C are
			// created when missing, while A and P must exist as double and Vector3 or the casts
			// throw.
			var a = (double) simComponent.GetProperty(variablePattern + "A").Value;
			var b = (double) simComponent.GetOrCreateProperty<double>(variablePattern + "B").Value;
			var c = (double) simComponent.GetOrCreateProperty<double>(variablePattern + "C").Value;
			var positionVector3 = (Vector3) simComponent.GetProperty(variablePattern + "P").Value;
			return new Frame(positionVector3.X, positionVector3.Y, positionVector3.Z, a, b, c);
		}

		private static bool NamesAreEquals(string name1, string name2)
		{
			// Ignores spaces and case, so 'KR C4' equals 'krc4'. Null arguments throw on Replace.
			return name1.Replace(" ", string.Empty).Equals(name2.Replace(" ", string.Empty), StringComparison.OrdinalIgnoreCase);
		}

		private void ApplyComponentProposals()
		{
			foreach (IDeviceController deviceController in atomsServices.TheCell.DeviceControllers)
			{
				ApplyComponentProposals(deviceController);
			}
		}

		private void ApplyComponentProposals(IDeviceController deviceController)
		{
			// Each controller gets its own transaction. A failure is reported and the transaction
			// is still ended, so one controller's failure does not stop proposals for the others.
			using (var trans = new OsTrans(objectStore, $"ApplyComponentProposals for controller {deviceController.DisplayName}"))
			{
				try
				{
					componentsProposalAction.Execute(deviceController);
				}
				catch (Exception ex)
				{
					Logger.Error($"Error applying components proposals for controller: '{deviceController.DisplayName}'", ex);
					LogMessage($"Error applying automatic components proposals for controller: '{deviceController.DisplayName}'. {ex.Message}");
					LogMessage(Resources.OpenProjectInWorkVisualToFixIt);
				}

				trans.EndUpdate();
			}
		}

		private void CheckNeedCodeGeneration(CodeGenerationFilter filter, bool throwOnFail, IProgressReporter progressReporter, System.Threading.CancellationToken cancellationToken)
		{
			// Forwards progress only when a reporter was given and the event carries user state.
			void OnProgressChanged(object sender, ProgressChangedEventArgs args)
			{
				if (progressReporter != null && args.UserState != null)
				{
					progressReporter.Report(args.ToProgressData());
				}
			}

			// Returns at once unless a request is pending. The flag is cleared after SyncToProject
			// and before the transform, so a failed transform does not leave it set.
			if (!IsCodeGenerationRequested)
			{
				return;
			}

			SyncToProject();
			IsCodeGenerationRequested = false;

			try
			{
				// Cancelling the token asks the transformation service to cancel the running
				// transform.
				cancellationToken.Register(() => transformationService.CancelTransformProject());
				transformationService.ProgressChanged += OnProgressChanged;
				// The transformation covers every device controller in the cell, with generation
				// suppressed according to the filter.
				var transformationData =
					TransformationData.ForControllers(TheApplication.GetService<IAtomsServices>().TheCell.DeviceControllers.Cast<IDeviceController>())
						.SuppressCodeGeneration(filter);

				transformationService.TransformProject(transformationData);
			}
			catch (Exception ex)
			{
				// Only the code generator's cancel exception becomes an
				// OperationCanceledException, and it is not reported to the message service. Every
				// other exception is reported as an error.
				var transformationException = ConvertCodeGenerationException(ex);
				if (transformationException == null)
				{
					LogMessage(Resources.ErrorInCodeGeneration);
					LogMessage(ex.Message ?? "");
				}

				if (throwOnFail)
				{
					// With throwOnFail, either the converted cancel exception or the original
					// exception is rethrown.
					throw transformationException ?? ex;
				}
			}
			finally
			{
				// The handler is removed in finally so repeated generations do not stack
				// subscriptions.
				transformationService.ProgressChanged -= OnProgressChanged;
			}
		}

		private IDeviceController CreateDeviceControllerForSimRobot(IRobot robot, IKinematicMachineReference machineReference)
		{
			var catalog = objectStore.Solution.Catalogs[LandaliaControllersCatalogName];

			var appSettings = IoC.Get<IApplicationSettingService>();
			// The preferred version comes from application settings.
			// GetDeviceControllerElementName derives the controller element name for this machine
			// and may return a different, corrected version.
			var suggestedControllerVersion = appSettings.GetAppValue<string>("SelectedControllerVersion");
			var supplyVoltage = IoC.Get<IApplicationSettingService>().GetSection<IGeneralSection>().GeneralElement.SupplyVoltage;
			var controllerElementName = KinematicMachineHelper.GetDeviceControllerElementName(suggestedControllerVersion, supplyVoltage, out var correctedVersion, machineReference);

			// The controller is chosen by display name, ignoring spaces and case: first the
			// element name from the machine service, then any 'KRC4'.
			var controllers = catalog.GetChildrenOfType<IDeviceController>(true).ToList();

			// Check, if best match from machine service can be used.
			var deviceController = controllers.FirstOrDefault(c => NamesAreEquals(c.DisplayName, controllerElementName));

			// If not, search for any KRC4.
			deviceController ??= controllers.FirstOrDefault(c => NamesAreEquals(c.DisplayName, "KRC4"));

			// When the version was corrected, it is replaced by the newest configured suggestion
			// with the same major version, and the user is told which version was used.
			if (suggestedControllerVersion != correctedVersion)
			{
				correctedVersion = GetLatestSuggestedVersion(deviceController, correctedVersion);
				LogMessage($"Version '{suggestedControllerVersion}' is not supported by this robot. Version '{correctedVersion}' was used instead.");
			}

			// Add device controller to the cell.
			var addDeviceControllerCommand = new AddDeviceControllerToCellCommand(objectStore);
			// From here on the controller is the one the command reports as added to the cell, not
			// the catalog entry passed in.
			addDeviceControllerCommand.Execute(deviceController, controllerElementName);
			deviceController = addDeviceControllerCommand.DeviceController;
			// Links the robot component to the new controller, so
			// EnsureDeviceControllerForSimRobot finds it next time.
			robot.Component.SetWoVSystemPath(deviceController, WoVDeviceControllerSystemPathPropertyName);

			// Applies controller options for the chosen version through the registered command.
			Utils.GetAfService<Syritia.UIFramework.ISyritiaCommandManager>()
				.GetCommandInfo("BelneVel.SetControllerOptions")
				.Command.Execute(null, deviceController, false, correctedVersion);

			deviceController.SetFastMeasurement(true);
			return deviceController;
		}

		private IKinematicMachine CreateExternalKinematicMachineForSimComponent(ISimComponent simComponent, IDeviceController deviceController, string machineName)
		{
			return kinematicMachineHelper.CreateMachine(simComponent, deviceController, machineName);
		}

		private IKinematicMachine CreateKinematicMachineForSimRobot(ISimComponent simComponent, IDeviceController deviceController)
		{
			return kinematicMachineHelper.CreateMachine(simComponent, deviceController);
		}

		private void CreateSimComponentForDeviceController(IDeviceController deviceController, IRobot simRobot, string searchString)
		{
			string simPathForComponentToLoad = deviceControllerHelper.GetSimComponentLocalPathForDeviceController(searchString);
			// The key joins the local component path with the controller's hash code, so one path
			// can be pending for several controllers at once.
			string key = $"{simPathForComponentToLoad}#{deviceController.GetHashCode()}";
			toBeProcessedControllers[key] = (deviceController, simRobot);
			Logger.Info($"Plan to load controller from '{simPathForComponentToLoad}' for robot '{simRobot.Component.Name}'");

			// The load is queued on the dispatcher at background priority. The controller
			// component therefore arrives later through ComponentAdded and
			// HandleDeviceControllerComponent, not within this call.
			Application.Current.Dispatcher.InvokeAsync(
				() =>
				{
					Logger.Info($"Attempt to load controller from '{simPathForComponentToLoad}' for robot '{simRobot.Component.Name}'");
					ISimComponent[] loading = application.LoadLayout(new Uri(simPathForComponentToLoad));
					Logger.Info($"application.LoadLayout returned '{loading.Length}' components.");
				},
			DispatcherPriority.Background);
		}

		private IDeviceController EnsureDeviceControllerForSimRobot(IRobot robot)
		{
			// Check in project
			IDeviceController deviceController = robot.Component.GetDomainObject<IDeviceController>(WoVDeviceControllerSystemPathPropertyName);
			// An existing link stored on the robot component takes precedence.
			if (deviceController != null)
			{
				return deviceController;
			}

			// In case, there is a corresponding mada file, we use MADA name to search and get the device controller from Catalog
			if (!kinematicMachineHelper.IsRobotMadaAvailable(robot, out IKinematicMachineReference kinematicMachineReference))
			{
				// No MADA match means no controller, and the null result makes
				// HandleRobotComponent treat the robot as a plain object.
				return null;
			}

			return CreateDeviceControllerForSimRobot(robot, kinematicMachineReference);
		}

		private IKinematicMachine EnsureKinematicMachineForSimRobot(ISimComponent simComponent, IDeviceController deviceController)
		{
			// Reuses the machine linked through the path property, and creates one on the
			// controller otherwise.
			return simComponent.GetDomainObject<IKinematicMachine>(WoVSystemPathPropertyName) ?? CreateKinematicMachineForSimRobot(simComponent, deviceController);
		}

		private void EnsureSimComponentForDeviceController(IDeviceController deviceController, IRobot robot)
		{
			// A controller component for this controller is found by its relative cell path and
			// must not itself have a robot controller. Only when none exists is one loaded, using
			// the controller's display name as the search string.
			string relativePath = Utils.GetRelativeCellPath(deviceController);
			ISimComponent component = application.World.Components.FirstOrDefault(
				c => relativePath.Equals(Utils.GetWoVSystemPath(c, WoVDeviceControllerSystemPathPropertyName), StringComparison.OrdinalIgnoreCase) &&
					c.GetRobot()?.RobotController == null);
			if (component == null)
			{
				CreateSimComponentForDeviceController(deviceController, robot, deviceController.DisplayName);
			}
		}

		private string GetLatestSuggestedVersion(IDeviceController deviceController, string correctedVersion)
		{
			// Picks the first configuration whose KrcType prefixes the controller name, ignoring
			// spaces and case. For example, 'KR C4 X' matches KrcType 'KRC4'.
			var suggestedVersions = controllerVersionConfigurations.FirstOrDefault(c => deviceController.Name.Replace(" ", string.Empty).StartsWith(c.KrcType.Replace(" ", string.Empty), StringComparison.OrdinalIgnoreCase))?.SuggestedVersions;
			if (suggestedVersions == null)
			{
				return correctedVersion;
			}

			var suggestedVersion = Version.Parse(correctedVersion);
			// Example: SuggestedVersions '8.3.1, 8.6.5;8.7.2 9.0.1' with corrected '8.5.0' keeps
			// 8.3.1, 8.6.5 and 8.7.2 because their major is 8, then sorts them and returns
			// '8.7.2'.
			var supportedVersions = suggestedVersions.Split(new[] { ',', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries).Where(v => v.StartsWith($"{suggestedVersion.Major}."))
				.Select(v => Version.Parse(v)).ToList();
			supportedVersions.Sort();

			// With no candidate of the same major, the corrected version is returned unchanged.
			return supportedVersions.LastOrDefault()?.ToString() ?? correctedVersion;
		}
		
		private IPhysicalObject GetPhysicalObjectToAdd(ISimComponent simComponent)
		{
			var itemMetadata = GetMetadataForComponent(simComponent.ComponentMetadata.Path);
			// With a catalog name in the component's metadata, 'WoVCatalogPath' must also be
			// present, or First throws. Its '/'-separated segments select the catalog entry, and
			// the result is null when that entry is not a physical object.
			var catalogName = itemMetadata.Properties.FirstOrDefault(p => p.Name == "WoVCatalogName")
				?.Value;
			if (!string.IsNullOrWhiteSpace(catalogName))
			{
				var catalog = objectStore.Solution.Catalogs[catalogName];
				var catalogFilePath = itemMetadata.Properties.First(p => p.Name == "WoVCatalogPath")
					.Value;
				return catalog.Select(catalogFilePath.Split('/')) as IPhysicalObject;
			}
			
			// Without catalog metadata, a new physical object is named after the component with
			// '#' removed, so 'Table#2' becomes 'Table2'.
			return objectStore.CreateDomainObject<IPhysicalObject>(simComponent.Name.Replace("#", string.Empty));
		}
		
		private string GetWovMappedProjectDirectory()
		{
			// The project directory is 'Project' under the local path the pack folder is mapped
			// to.
			return Path.Combine(currentPackFolder.PackFolder.PackFolderLocalPath, "Project");
		}

		private void HandleAddedSimComponent(ISimComponent simComponent, SimComponentCategory simComponentCategory)
		{
			var category = simComponentCategory;
			var robot = simComponent.GetRobot();
			// A robot-category component that is not a KSS robot is handled as a plain object.
			if (category == SimComponentCategory.Robots && !robot.IsKssRobot())
			{
				category = SimComponentCategory.NormalObject;
			}

			// After the first load or addition, stored path properties are discarded, so the
			// component is matched to newly created domain objects rather than existing ones.
			if (firstComponentOrLayoutLoadedOnEmptySceneDone)
			{
				simComponent.DeleteProperty(WoVDeviceControllerSystemPathPropertyName);
				simComponent.DeleteProperty(WoVSystemPathPropertyName);
			}

			// External kinematics are attached to the last controller in the cell, which is null
			// when the cell has none.
			var deviceController = atomsServices.TheCell.DeviceControllers.LastOrDefault();

			switch (category)
			{
				case SimComponentCategory.NormalObject:
					HandlePhysicalObjectComponent(simComponent);
					break;
				case SimComponentCategory.Robots:
					// A robot for which no controller can be found falls back to being a plain
					// physical object.
					if (!HandleRobotComponent(robot))
					{
						HandlePhysicalObjectComponent(simComponent);
					}

					break;
				case SimComponentCategory.WorkpiecePositioners:
				case SimComponentCategory.LinearUnits:
					HandleExternalKinematicComponent(simComponent, deviceController);
					break;
				case SimComponentCategory.Controllers:
					HandleDeviceControllerComponent(simComponent);
					break;
				default:
					// Any other category throws, and UpdateProjectWithAddedSimComponents catches
					// and reports it.
					throw new ArgumentOutOfRangeException();
			}

			// Removing before adding keeps exactly one subscription when the same component is
			// handled again.
			simComponent.ParentChanged -= OnSimComponentGeometricInformationChanged;
			simComponent.ParentChanged += OnSimComponentGeometricInformationChanged;
		}

		private void HandleDeviceControllerComponent(ISimComponent simComponent)
		{
			string localVcidPath = eCatHandler.GetLocalVcidPath(simComponent.VCID);
			// Matches a pending controller load by local path. With no match, FirstOrDefault
			// yields a default pair whose Key and Value items are null.
			var keyValuePair = toBeProcessedControllers.FirstOrDefault(x => x.Key.StartsWith(localVcidPath + "#", StringComparison.OrdinalIgnoreCase));
			if (keyValuePair.Key != null)
			{
				toBeProcessedControllers.Remove(keyValuePair);
				// Progress is marked complete once every pending controller component has arrived.
				if (toBeProcessedControllers.Count == 0)
				{
					application.ProgressContext.Value = 1.0;
				}
			}

			IPhysicalObject physicalObject = simComponent.GetDomainObject<IPhysicalObject>(WoVSystemPathPropertyName);
			if (physicalObject != null)
			{
				RegisterMediator(physicalObject, () => new PhysicalObjectMediator(simComponent, physicalObject, application, objectStore));
				return;
			}

			// Example: a pending robot at Px=1000, Py=0 places the controller at Px=-1500, Py=2500
			// with identity rotation. Without a pending robot, the placement is (-2500, 2500).
			var tMatrix = Matrix.Identity;
			var tRobotMatrix = keyValuePair.Value.Item2?.Component.TransformationInWorld ?? Matrix.Identity;
			tMatrix.Px = tRobotMatrix.Px - 2500;
			tMatrix.Py = tRobotMatrix.Py + 2500;
			simComponent.TransformationInWorld = tMatrix;
			var deviceController = keyValuePair.Value.Item1;
			HandlePhysicalObjectComponent(simComponent);
			if (deviceController != null)
			{
				// The controller link is written after the physical object is added, and only when
				// a pending entry supplied a controller.
				simComponent.SetWoVSystemPath(deviceController, WoVDeviceControllerSystemPathPropertyName);
			}
		}

		private void HandleExternalKinematicComponent(ISimComponent simComponent, IDeviceController deviceController)
		{
			// Only a component already linked to a kinematic machine is treated as an external
			// kinematic. It is connected to the given controller and mediated, and anything else
			// becomes a plain physical object.
			IKinematicMachine km = simComponent.GetDomainObject<IKinematicMachine>(WoVSystemPathPropertyName);
			if (km != null)
			{
				kinematicMachineHelper.EnsureMachineConnectedToController(km, deviceController);
				RegisterMediator(km, () => new KinematicMachineMediator(km, simComponent.GetRobot(), application, objectStore));
			}
			else
			{
				HandlePhysicalObjectComponent(simComponent);
			}
		}

		private void HandleRobotParentConnection(ISimComponent simRobot, ISimComponent simRobotParent)
		{
			// The robot component must already be linked to a kinematic machine; that machine's
			// controller receives the parent.
			var deviceController = simRobot.GetDomainObject<IKinematicMachine>(WoVSystemPathPropertyName).Controller;
			IKinematicMachine projectExternalKinematic = simRobotParent.GetDomainObject<IKinematicMachine>(WoVSystemPathPropertyName);
			if (projectExternalKinematic != null)
			{
				// A parent already on this controller, or a parent that is itself a robot, needs
				// nothing more.
				if (deviceController.Equals(projectExternalKinematic.Controller) || projectExternalKinematic.IsRobot)
				{
					return;
				}

				// Otherwise the parent is added to the robot's controller, device order is aligned
				// with the sim's external joints, and proposals are rerun.
				commandProvider.GetCommand<IAddKinematicMachineToControllerCommand>(objectStore)
					.Execute(deviceController, projectExternalKinematic, new AddOptionCommandDialogBehavior(objectStore, deviceController));

				EnsureSameOrderOfDevicesInSimAndProject(simRobot, deviceController);
				ApplyComponentProposals(deviceController);
				return;
			}

			// For an unlinked parent, the MADA trafo name decides. Without a trafo name, the
			// parent is only ensured as a plain physical object.
			string trafoName = KinematicMachineHelper.GetExternalKinematicMadaName(simRobotParent);
			var simRobotParentPhysicalObject = simRobotParent.GetDomainObject<IPhysicalObject>(WoVSystemPathPropertyName);
			if (string.IsNullOrWhiteSpace(trafoName))
			{
				if (simRobotParentPhysicalObject == null)
				{
					HandlePhysicalObjectComponent(simRobotParent);
				}

				return;
			}

			// A parent previously added as a plain physical object is removed first, so it can be
			// recreated as an external kinematic.
			if (simRobotParentPhysicalObject != null)
			{
				HandleRemovedSimComponent(simRobotParent);
			}

			projectExternalKinematic = CreateExternalKinematicMachineForSimComponent(simRobotParent, deviceController, trafoName);
			if (projectExternalKinematic != null)
			{
				RegisterMediator(projectExternalKinematic, () => new KinematicMachineMediator(projectExternalKinematic, simRobotParent.GetRobot(), application, objectStore));

				EnsureSameOrderOfDevicesInSimAndProject(simRobot, deviceController);

				// Proposals may change the controller type. When they do, the scene's controller
				// component is deleted and a new one is loaded for the new type.
				var originalVersion = deviceController.ControllerType;
				ApplyComponentProposals(deviceController);
				SetBrakeTestActivePropertiesForExternalKinematics(simRobotParent);
				if (deviceController.ControllerType == originalVersion)
				{
					return;
				}

				string relativePath = Utils.GetRelativeCellPath(deviceController);
				ISimComponent component = application.World.Components.FirstOrDefault(
					c => relativePath.Equals(Utils.GetWoVSystemPath(c, WoVDeviceControllerSystemPathPropertyName), StringComparison.OrdinalIgnoreCase) &&
						 c.GetRobot()?.RobotController == null);
				if (component != null)
				{
					application.World.DeleteComponent(component);
				}

				CreateSimComponentForDeviceController(deviceController, simRobot.GetRobot(), deviceController.ControllerType);
			}
			else
			{
				LogMessage($"Could not find external kinematic machine for '{simRobotParent.Name}' with TrafoName: '{trafoName.ToUpper()}'.");
				HandlePhysicalObjectComponent(simRobotParent);
			}
		}

		private void EnsureSameOrderOfDevicesInSimAndProject(IPropertyContainer simRobot, IDeviceController deviceController)
		{
			// Devices are ordered as the sim robot's external joints list them. Distinct keeps one
			// entry for a device that drives several joints, and components without a linked
			// active device are dropped.
			var wovAttachedDevices = ((simRobot as ISimComponent)?.GetRobot()?.Controller.ExternalJoints ?? Enumerable.Empty<IJoint>())
				.Select(j => j.Dof.Component).Select(c => c.GetDomainObject<IActiveDevice>(WoVSystemPathPropertyName)).Where(c => c != null).Distinct().ToList();
			var controllerDevices = deviceController.ActiveDevices;
			using var trans = new OsTrans(objectStore, "EnsureSameOrderOfDevicesInSimAndProject");
			// A single pass over neighbouring pairs: device i is moved to device i+1's index when
			// it sits after it. Example: sim [A,B] with controller [B,A] gives indices 1 and 0, so
			// A moves to index 0. Devices missing from the controller (-1) are not moved, and
			// fewer than two devices means no pass.
			for (int i = 0; i <= wovAttachedDevices.Count - 2; i++)
			{
				var indexI = controllerDevices.IndexOf(wovAttachedDevices[i]);
				var indexIPlus1 = controllerDevices.IndexOf(wovAttachedDevices[i + 1]);
				if (indexI > indexIPlus1 && indexIPlus1 != -1)
				{
					controllerDevices.Move(wovAttachedDevices[i], controllerDevices, indexIPlus1);
				}
			}

			trans.EndUpdate();
		}

		private void HandleRobotParentDisconnection(IPropertyContainer simRobot, IPropertyContainer simRobotParent)
		{
			// Only a parent linked to a kinematic machine has project relations to undo.
			IKinematicMachine km = simRobotParent.GetDomainObject<IKinematicMachine>(WoVSystemPathPropertyName);
			if (km == null)
			{
				return;
			}

			IKinematicMachine robot = simRobot.GetDomainObject<IKinematicMachine>(WoVSystemPathPropertyName);
			if (robot != null)
			{
				// Coupling is removed in both directions, and the flange attachment is removed,
				// before the parent machine is taken off the controller.
				var removeMotionRelationCommand = commandProvider.GetCommand<IRemoveMotionRelationCommand>();
				removeMotionRelationCommand.RemoveMathematicallyCoupling(robot, km);
				removeMotionRelationCommand.RemoveMathematicallyCoupling(km, robot);
				removeMotionRelationCommand.DetachFromFlange(robot, km);
			}

			// remove only the connected kinematic device, robot remains unchanged.
			commandProvider.GetCommand<IRemoveDeviceFromControllerCommand>().Execute(km);
		}

		private void HandlePhysicalObjectComponent(ISimComponent simComponent)
		{
			// Paste and clone drop the component's path properties so it gets its own physical
			// object. The clone flag is consumed here, while the paste flag stays set until the
			// Paste action finishes.
			if (executingPaste || executingClone)
			{
				simComponent.DeleteProperty(WoVDeviceControllerSystemPathPropertyName);
				simComponent.DeleteProperty(WoVSystemPathPropertyName);
				executingClone = false;
			}

			IPhysicalObject physicalObject = simComponent.GetDomainObject<IPhysicalObject>(WoVSystemPathPropertyName);
			if (physicalObject != null)
			{
				RegisterMediator(physicalObject, () => new PhysicalObjectMediator(simComponent, physicalObject, application, objectStore));
				return;
			}

			var physicalObjectToAdd = GetPhysicalObjectToAdd(simComponent);

			if (physicalObjectToAdd == null)
			{
				return;
			}

			// the pcd is a controller
			if (physicalObjectToAdd is IActiveDevice)
			{
				// An active device gets a logical ControllerConnection interface so it can be
				// connected to a robot's accessories interface.
				EnsureControllerConnectionInterface(simComponent);
			}

			var command = commandProvider.GetCommand<IAddPhysicalObjectToCellCommand>(objectStore);
			command.Execute(physicalObjectToAdd);
			// The mediator binds to the object that the command reports as added.
			var addedPhysicalObject = command.PhysicalObject;
			RegisterMediator(addedPhysicalObject, () => new PhysicalObjectMediator(simComponent, addedPhysicalObject, application, objectStore));
		}

		private void HandleRemovedSimComponent(ISimComponent simComponent)
		{
			var component = simComponent.GetDomainObject<IDomainObject>(WoVSystemPathPropertyName);
			if (component == null)
			{
				return;
			}

			// The controller considered for removal afterwards is the machine's controller or, for
			// plain objects, the controller linked through the component's controller path
			// property.
			IDeviceController deviceController = null;
			switch (component)
			{
				case IKinematicMachine km:
					deviceController = km.Controller;
					var deleteKinematicMachineCommand = new DeleteKinematicMachineCommand(objectStore)
					{
						AtomsServices = atomsServices
					};
					deleteKinematicMachineCommand.Execute(km);
					break;
				case IPhysicalObject physicalObject:
					var removePhysicalObjectCommand = commandProvider.GetCommand<IRemovePhysicalObjectCommand>();
					removePhysicalObjectCommand.Execute(physicalObject);
					
					deviceController = simComponent.GetDomainObject<IDeviceController>(WoVDeviceControllerSystemPathPropertyName);
					break;
				default:
					// Other domain objects are removed directly inside their own transaction.
					using (var trans = new OsTrans(objectStore, "Removing object " + component.DefaultName() + ")"))
					{
						component.Remove();
						trans.EndUpdate();
					}

					break;
			}

			// The mediator is disposed for every type. The controller is then removed only when it
			// has no devices and no other component links to it.
			TryDisposeMediator(component);
			RemoveControllerFromProjectIfNotNeeded(deviceController, simComponent);
		}

		private bool HandleRobotComponent(IRobot robot)
		{
			if (EnsureDeviceControllerForSimRobot(robot) is not { } deviceController)
			{
				// Marks the robot with TrafoNameNotFoundInRobotsCatalog and reports the missing
				// MADA. Returning false makes the caller add the robot as a plain object.
				robot.Component.SetPropertyValue("TrafoNameNotFoundInRobotsCatalog", true, false);
				LogMessage(string.Format(Resources.ErrorNoMadasFoundForMachine, Utils.GetMadaName(robot.Component)));
				return false;
			}

			// Steps run in order: controller, its scene component, kinematic machine, connection
			// to the controller, mediators for both, then interface event wiring.
			EnsureSimComponentForDeviceController(deviceController, robot);

			IKinematicMachine kinematicMachine = EnsureKinematicMachineForSimRobot(robot.Component, deviceController);
			kinematicMachineHelper.EnsureMachineConnectedToController(kinematicMachine, deviceController);

			RegisterMediator(deviceController, () => new DeviceControllerMediator(deviceController, robot, application, objectStore));
			RegisterMediator(kinematicMachine, () => new KinematicMachineMediator(kinematicMachine, robot, application, objectStore));
			WireUpRobotInterfacesEvents(robot, true);
			return true;
		}

		private void InitializeCurrentPackFolder(ISimWorld simWorld)
		{
			var existingPackFolder = simWorld.FindLayoutItem(WoVPackFolderName) as ILayoutPackFolder;
			if (existingPackFolder == null)
			{
				currentPackFolder = simWorld.CreateLayoutItem<ILayoutPackFolder>(WoVPackFolderName);
			}
			else
			{
				currentPackFolder = existingPackFolder;
			}

			// Marked persistent whether it was found or newly created.
			currentPackFolder.IsPersistent = true;
		}

		private void LogMessage(string message)
		{
			// Every message routed through here is appended at error level, including notices such
			// as the version fallback.
			messageService.AppendMessage(message, MessageLevel.Error);
		}

		private void OnLayoutClosed(object sender, LayoutClosedEventArgs e)
		{
			Logger.Info("Layout closed");
			foreach (MediatorBase mediator in mediators.Values)
			{
				// All mediators are disposed and pending loads are forgotten before the project is
				// closed. The state is then reset so the next load or addition opens a project
				// again.
				mediator.Dispose();
			}

			toBeProcessedControllers.Clear();
			mediators.Clear();

			projectHandler.CloseProject();
			needOpenProject = true;
			loadingRefCount = 0;
			firstComponentOrLayoutLoadedOnEmptySceneDone = false;
		}

		private void OnLayoutClosing(object sender, LayoutClosingEventArgs e)
		{
			Logger.Info("Layout closing");
		}

		private void OnLayoutLoaded(object sender, LayoutLoadedEventArgs e)
		{
			Logger.Info($"Layout '{e.Uri}' loaded");
			// CheckNeedOpenProject runs on every completed load, but cleanup and the sim sync wait
			// until the count is back to zero.
			loadingRefCount--;

			CheckNeedOpenProject();
			if (loadingRefCount != 0)
			{
				return;
			}

			// Cleanup runs before the sim sync, so only objects with mediators receive values.
			CleanUpProject();

			// false: existing scene info is not overwritten by project values.
			SyncToSimulation(false);

			firstComponentOrLayoutLoadedOnEmptySceneDone = true;
		}

		private void OnLayoutLoading(object sender, LayoutLoadingEventArgs e)
		{
			Logger.Info($"Layout '{e.Uri}' loading");
			loadingRefCount++;
		}

		private void OnLayoutSaved(object sender, LayoutSavedEventArgs e)
		{
			Logger.Info($"Layout '{e.Uri}' saved");
		}

		private void OnLayoutSaving(object sender, LayoutSavingEventArgs e)
		{
			Logger.Info($"Layout '{e.Uri}' saving");
			// Scene values are written into the project before it is saved under the mapped
			// project directory with the layout's name.
			SyncToProject();
			projectHandler.SaveProject(GetWovMappedProjectDirectory(), GetLayoutName(e.Uri));
		}

		private void OnRobotPositionerConnected(object sender, InterfaceConnectPostEventArgs args)
		{
			// The sender is the robot's interface behavior, and its node's component is the robot.
			ISimComponent robot = (sender as IBehavior)?.Node.Component;
			if (robot == null)
			{
				return;
			}

			ISimInterface otherInterface = args.OtherInterface;
			ISimComponent otherComponent = otherInterface.Node.Component;
			Logger.Info($"RobotPositioner interface of robot '{((IBehavior)sender).Node.Component.Name}' connected with interface '{otherInterface.Name}' of component '{otherComponent.Name}'");
			HandleRobotParentConnection(robot, otherComponent);
		}

		private void OnRobotPositionerDisconnected(object sender, InterfaceConnectPostEventArgs e)
		{
			// Disconnections caused by closing a layout leave the project untouched.
			if (application.IsClosingLayout == true)
			{
				return;
			}

			ISimComponent robot = (sender as IBehavior)?.Node.Component;
			if (robot == null)
			{
				return;
			}

			ISimComponent otherComponent = e.OtherInterface.Node.Component;
			Logger.Info($"RobotPositioner interface of robot '{robot.Name}' disconnected from component '{otherComponent.Name}'");
			HandleRobotParentDisconnection(robot, otherComponent);
		}

		private void OnSimComponentAdded(object sender, ComponentAddedEventArgs e)
		{
			Logger.Info($"Component '{e.Component.Name}' added");

			// Components that are not valid physical objects are ignored entirely, including by
			// layout counting and auto-connect.
			if (!e.Component.IsValidPhysicalObject())
			{
				return;
			}

			// An addition outside any layout load marks the scene as started, so later additions
			// get fresh domain objects.
			if (loadingRefCount == 0)
			{
				firstComponentOrLayoutLoadedOnEmptySceneDone = true;
			}

			// If this call opened the project, CheckNeedOpenProject already processed every world
			// component, this one included. Otherwise only this component is processed.
			if (!CheckNeedOpenProject())
			{
				UpdateProjectWithAddedSimComponents(new List<ISimComponent> { e.Component });
			}

			// Watching TrafoName lets a change rebuild the component's project object in
			// OnTrafoNameChanged.
			if (e.Component.GetProperty("TrafoName") is INotifyPropertyChanged trafoNameProperty)
			{
				trafoNameProperty.PropertyChanged += OnTrafoNameChanged;
			}

			// Auto-connect after a drop is deferred to application idle, so the addition completes
			// first.
			if (dragDropHighlighting.LastDropTargetComponent != null)
			{
				Application.Current.Dispatcher.BeginInvoke(
					DispatcherPriority.ApplicationIdle,
					new Action(() => TryToAutoConnectComponentToLastDropTarget(e.Component, dragDropHighlighting.LastDropTargetComponent)));
			}
		}

		private void OnTrafoNameChanged(object sender, PropertyChangedEventArgs e)
		{
			if (sender is not IProperty { Container: ISimComponent simComponent })
			{
				return;
			}

			// When the component is a kinematic machine on a controller that has a robot, it is
			// detached, removed and reattached to that robot so it is rebuilt with the new trafo
			// name. Code generation is only flagged, not run.
			if (simComponent.GetDomainObject<IKinematicMachine>(WoVSystemPathPropertyName)?.Controller?.GetKinematicMachines()
				.FirstOrDefault(km => km.IsRobot) is { } robot)
			{
				ISimComponent simRobot = robot.GetSimComponent();
				HandleRobotParentDisconnection(simRobot, simComponent);
				HandleRemovedSimComponent(simComponent);
				HandleRobotParentConnection(simRobot, simComponent);
				RequestCodeGeneration(false, false, null, System.Threading.CancellationToken.None);
			}
			else
			{
				// Otherwise the component is removed and processed again like a newly added one.
				HandleRemovedSimComponent(simComponent);
				UpdateProjectWithAddedSimComponents(new List<ISimComponent> { simComponent });
			}
		}

		private void OnSimComponentGeometricInformationChanged(object sender, EventArgs e)
		{
			// Ignored while simulating or closing. Otherwise only this component is updated, as
			// user interaction, which enables accessory auto-connect.
			if (SimulationIsRunning() || application.IsClosingLayout || !(sender is ISimComponent simComponent))
			{
				return;
			}

			UpdateProjectGeometricRelations(new List<ISimComponent> { simComponent }, true);
		}

		private void OnSimComponentRemoving(object sender, ComponentRemovingEventArgs e)
		{
			Logger.Info($"Component '{e.Component.Name}' removing");

			// unsubscribe is done again because occasionally clone operation does not trigger the component removed event.
			e.Component.ParentChanged -= OnSimComponentGeometricInformationChanged;

			IRobot robot = e.Component.GetRobot();
			if (robot != null)
			{
				WireUpRobotInterfacesEvents(robot, subscribe: false);
			}

			if (e.Component.GetProperty("TrafoName") is INotifyPropertyChanged trafoNameProperty)
			{
				trafoNameProperty.PropertyChanged -= OnTrafoNameChanged;
			}

			// Event unsubscriptions run even during close, but project removal does not, because
			// OnLayoutClosed closes the whole project.
			if (application.IsClosingLayout)
			{
				return;
			}

			HandleRemovedSimComponent(e.Component);
		}

		private void OnWorkpiecePositionerConnected(object sender, InterfaceConnectPostEventArgs args)
		{
			ISimComponent robot = (sender as IBehavior)?.Node.Component;
			if (robot == null)
			{
				return;
			}

			ISimComponent otherComponent = args.OtherInterface.Node.Component;
			Logger.Info($"WorkpiecePositioner interface of robot '{robot.Name}' connected with component '{otherComponent.Name}'");
			HandleRobotParentConnection(robot, otherComponent);
		}

		private void OnWorkpiecePositionerDisconnected(object sender, InterfaceConnectPostEventArgs args)
		{
			if (application.IsClosingLayout == true)
			{
				return;
			}

			ISimComponent robot = (sender as IBehavior)?.Node.Component;
			if (robot == null)
			{
				return;
			}

			ISimComponent otherComponent = args.OtherInterface.Node.Component;
			Logger.Info($"WorkpiecePositioner interface of robot '{robot.Name}' disconnected from component '{otherComponent.Name}'");
			HandleRobotParentDisconnection(robot, otherComponent);
		}

		private void RegisterMediator(IDomainObject domainObject, Func<MediatorBase> mediatorCreator)
		{
			// The old mediator is disposed before the creator runs, and the new one replaces it
			// under the same Id. The cast assumes the domain object implements IObject.
			long id = (domainObject as IObject).Id;
			if (mediators.TryGetValue(id, out MediatorBase oldMediator))
			{
				oldMediator?.Dispose();
			}

			mediators[id] = mediatorCreator();
		}

		private void RemoveControllerFromProjectIfNotNeeded(IDeviceController deviceController, ISimComponent simComponent)
		{
			// For a null controller, 'null != 0' is true, so the method returns. Otherwise it
			// continues only when the controller has zero active devices.
			if (deviceController?.ActiveDevices.Count != 0)
			{
				return;
			}

			TryDisposeMediator(deviceController);

			// When another world component links to the controller through its controller path,
			// the controller is kept, although its mediator is already disposed.
			if (application.World.Components.Any(c => c != simComponent && deviceController.Equals(c.GetDomainObject<IDeviceController>(WoVDeviceControllerSystemPathPropertyName))))
			{
				// other component relies on the controller, no need to remove it.
				return;
			}

			simComponent.DeleteProperty(WoVDeviceControllerSystemPathPropertyName);
			new DeleteDeviceControllerCommand(objectStore).Execute(deviceController);
		}

		private bool SimulationIsRunning()
		{
			// Either an active or a running simulation counts as simulating.
			return application.Simulation.IsActive ||
				application.Simulation.IsRunning;
		}

		private void SubscribeSimEvents()
		{
			application.World.ComponentAdded += OnSimComponentAdded;
			application.World.ComponentRemoving += OnSimComponentRemoving;
			application.LayoutLoading += OnLayoutLoading;
			application.LayoutLoaded += OnLayoutLoaded;
			application.LayoutClosing += OnLayoutClosing;
			application.LayoutClosed += OnLayoutClosed;
			application.LayoutSaving += OnLayoutSaving;
			application.LayoutSaved += OnLayoutSaved;
		}

		private void TryDisposeMediator(IDomainObject domainObject)
		{
			// Disposes and forgets the mediator for the object's Id, and does nothing when there
			// is none.
			var id = (domainObject as IObject).Id;
			if (mediators.TryGetValue(id, out var mediator) && mediator != null)
			{
				mediator.Dispose();
				mediators.Remove(id);
			}
		}

		private void UpdateGeometricState(IGeometricState geometricState, ISimComponent simComponent)
		{
			// Components at the top of the scene use their world transformation. Parented ones use
			// GetGeometricStateOffset.
			Matrix matrix = simComponent.TransformationInWorld;

			geometricState.Offset = simComponent.RootNode.Parent == null
				? matrix.ToAtomsFrame()
				: GetGeometricStateOffset(geometricState.PhysicalObject, simComponent).ToAtomsFrame();
		}

		private void UpdateProjectGeometricRelations(IEnumerable<ISimComponent> hintComponents, bool isUserInteraction = false)
		{
			Logger.Debug("UpdateProjectGeometricInformation");

			try
			{
				// Sorted ascending by category. The query is lazy and is evaluated inside the
				// transaction.
				IEnumerable<(ISimComponent Component, SimComponentCategory Category)> components = hintComponents
					.Where(c => c.IsValidPhysicalObject())
					.Select(c => (c, c.GetCategory()))
					.OrderBy(tuple => tuple.Item2);

				using (OsTrans trans = new OsTrans(objectStore, "UpdateProjectGeometricRelations"))
				{
					foreach ((ISimComponent simComponent, _) in components)
					{
						var physicalObject = simComponent.GetDomainObject<IPhysicalObject>(WoVSystemPathPropertyName);

						if (physicalObject == null)
						{
							continue;
						}

						IFrameReference parentFrameReference = simComponent.GetParentFrameReference();
						// Only the first geometric state is kept in sync, and its parent frame is
						// set before its offset.
						IGeometricState geometricState = physicalObject.GeometricStates[0];
						geometricState.ParentFrame = parentFrameReference;
						UpdateGeometricState(geometricState, simComponent);

						// Only for user moves: an active device placed under a parent is
						// auto-connected to the parent's accessories interface when the parent is
						// a KSS robot.
						if (isUserInteraction && parentFrameReference != null && physicalObject is IActiveDevice)
						{
							TryToAutoConnectAccessoriesInterfaceToParentRobot(simComponent);
						}

						// Robots also refresh measurement data for the machines of other
						// controllers in their team.
						if (physicalObject is IKinematicMachine { IsRobot: true } km)
						{
							UpdateRoboTeamGeometricRelations(simComponent, km);
						}
					}

					trans.EndUpdate();
				}
			}
			catch (Exception ex)
			{
				Logger.Error($"Error in UpdateProjectGeometricRelations{Environment.NewLine}{ex}");
				LogMessage("Error '" + ex.Message + "' occurred when updating project geometric information.");
			}
		}

		private void UpdateRoboTeamGeometricRelations(ISimComponent simRobot, IKinematicMachine robot)
		{
			IRoboTeam controllers = robot.Controller?.Team;
			if (controllers == null)
			{
				return;
			}

			IRobotController robotController = simRobot.GetRobot().RobotController;
			// Each kinematic machine of every other team controller gets its sim placement,
			// expressed in this robot's world frame, as measurement data.
			var measurementDataAccessor = new MeasurementDataAccessor(robot.Controller, objectStore, new HashedPathProvider(atomsServices.TheCell));
			var allOtherController = controllers.Controllers.Where(c => !c.Equals(robot.Controller));
			foreach (IKinematicMachine kinematicMachine in allOtherController.SelectMany(c => c.GetKinematicMachines()))
			{
				ISimComponent kinematicSimComponent = kinematicMachine.GetSimComponent();
				measurementDataAccessor.SetMeasurementData(kinematicMachine, kinematicSimComponent.TransformationInRobotWorld(robotController).ToAtomsFrame());
			}
		}

		private void UpdateProjectWithAddedSimComponents(IEnumerable<ISimComponent> hintComponents)
		{
			// The WorkpiecePositionerInterface must be executed first in order to set the base
			// of the robot correctly.
			IEnumerable<(ISimComponent Component, SimComponentCategory Category)> components = hintComponents
				.Where(c => c.IsValidPhysicalObject())
				.Select(c => (c, c.GetCategory()))
				.OrderByDescending(tuple => tuple.Item2)
				.ToList();

			// Handling all components and the geometry pass share one transaction. An exception
			// anywhere is reported, and the rest of the batch is skipped.
			try
			{
				using (OsTrans trans = new OsTrans(objectStore, "UpdateProjectWithSimComponents"))
				{
					foreach ((ISimComponent simComponent, SimComponentCategory category) in components)
					{
						HandleAddedSimComponent(simComponent, category);
					}

					UpdateProjectGeometricRelations(components.Select(t => t.Component));

					trans.EndUpdate();
				}
			}
			catch (Exception ex)
			{
				Logger.Error($"Error in UpdateProjectWithAddedSimComponents{Environment.NewLine}{ex}");
				LogMessage("Error '" + ex.Message + "' occurred when updating project with added components.");
			}
		}

		private void WireUpRobotInterfacesEvents(IRobot robot, bool subscribe)
		{
			var robotPositionerInterface = robot.Component.GetRobotPositionerInterface();
			var workpiecePositionerInterface = robot.Component.GetWorkpiecePositionerInterface();
			var accessoriesInterface = robot.Component.GetAccessoriesInterface();

			//we need to subscribe events for all interfaces because we don't know if they are connected to "controller node" or controller node is connected to them.
			if (robotPositionerInterface != null)
			{
				// Unsubscribing first leaves exactly one subscription per handler after repeated
				// wiring. With subscribe false, this is a pure unwire.
				robotPositionerInterface.Connected -= OnRobotPositionerConnected;
				robotPositionerInterface.Disconnected -= OnRobotPositionerDisconnected;
			}

			if (workpiecePositionerInterface != null)
			{
				workpiecePositionerInterface.Connected -= OnWorkpiecePositionerConnected;
				workpiecePositionerInterface.Disconnected -= OnWorkpiecePositionerDisconnected;
			}

			if (accessoriesInterface != null)
			{
				accessoriesInterface.Connected -= OnAccessoriesConnected;
				accessoriesInterface.Disconnected -= OnAccessoriesDisconnected;
			}

			if (!subscribe)
			{
				return;
			}

			if (robotPositionerInterface != null)
			{
				robotPositionerInterface.Connected += OnRobotPositionerConnected;
				robotPositionerInterface.Disconnected += OnRobotPositionerDisconnected;
			}

			if (workpiecePositionerInterface != null)
			{
				workpiecePositionerInterface.Connected += OnWorkpiecePositionerConnected;
				workpiecePositionerInterface.Disconnected += OnWorkpiecePositionerDisconnected;
			}

			if (accessoriesInterface != null)
			{
				accessoriesInterface.Connected += OnAccessoriesConnected;
				accessoriesInterface.Disconnected += OnAccessoriesDisconnected;
			}
		}

		private static Exception ConvertCodeGenerationException(Exception ex)
		{
			// Only an exception whose type's full name equals the code generator's cancel type is
			// converted. Every other exception, and null, returns null.
			if (!"BelneVel.CodeGeneration.CancelException".Equals(ex?.GetType().FullName, StringComparison.InvariantCultureIgnoreCase))
			{
				return null;
			}

			return new OperationCanceledException("Code generation was cancelled", ex);
		}

		/// <summary>
		/// Imports the project from the specified file path.
		/// </summary>
		/// <param name="projectFilePath">The project to import.</param>
		/// <exception cref="InvalidOperationException">
		///  If <paramref name="projectFilePath"/> is <see langword="null"/> or empty, if the project import fails.
		///</exception>
		public void ImportProject(string projectFilePath)
		{
			if (string.IsNullOrWhiteSpace(projectFilePath))
			{
				throw new InvalidOperationException("Provide a valid file name for the project to import.");
			}

			// loading a project via the UI is currently not possible when a layout is loaded and a component is selected as this results in an exception.
			var scratchFilePath = objectStore.Solution.ConnectionString;
			// The imported file is copied over the file at the solution's connection string while
			// the project is closed, then reopened from there.
			projectHandler.CloseProject();
			File.Copy(projectFilePath, scratchFilePath, overwrite: true);
			projectHandler.OpenProject(scratchFilePath);
			// The layout is saved, closed and loaded again so the scene is rebuilt against the
			// imported project through the usual load events.
			Uri layoutUri = application.LayoutUri;
			application.SaveLayout(layoutUri);
			application.CloseLayout();
			application.LoadLayout(layoutUri);
		}

		/// <inheritdoc />
		/// <exception cref="InvalidOperationException">
		///	If <paramref name="overwrite" /> and the target project file already exists without the flag being set.
		///</exception>
		public void ExportProject(string desiredProjectFilePath, bool overwrite, bool includeLayout)
		{
			// An existing target is deleted when overwriting is allowed; otherwise the export
			// stops with an exception before anything else happens.
			if (File.Exists(desiredProjectFilePath))
			{
				if (overwrite)
				{
					FileExtended.DeleteIfExisting(desiredProjectFilePath,true);
				}
				else
				{
					throw new InvalidOperationException($"File '{desiredProjectFilePath}' already exists and it is not allowed to be overwritten.");
				}
			}

			application.SaveLayout(application.LayoutUri);
			// If the layout is still modified after the save call, export ends without a message.
			if (application.LayoutModified)
			{
				return; //user aborted save dialog in WoV
			}

			application.ProgressContext.Value = 1;

			// The deployed project is staged next to the target with the configured deployed
			// extension. For example, 'out/cell.zip' stages as 'out/cell' plus that extension. The
			// staged file is transformed and packed, then deleted.
			var stagedForExportFilePath = Path.ChangeExtension(desiredProjectFilePath, objectStore.Configuration.DeployedProjectExtension);
			FileExtended.DeleteIfExisting(stagedForExportFilePath, true);

			FileExtended.CopyIfExisting(projectHandler.GetDeployedProjectFilePath(GetWovMappedProjectDirectory(),GetLayoutName(application.LayoutUri)), stagedForExportFilePath);

			// The layout is packed only when includeLayout is set. The name returned by the
			// handler is the one reported to the user.
			var actualExportedFileName = projectHandler.TransformProjectAndPackLayout(stagedForExportFilePath, includeLayout? application.LayoutUri: null);

			FileExtended.DeleteIfExisting(stagedForExportFilePath, true);

			messageService.AppendMessage(
				$"Project successfully exported to: '{actualExportedFileName}'",
				MessageLevel.Information);
		}

		/// <inheritdoc />
		public bool CanExportProject(out string errorMessage)
		{
			// Export needs an open project and a layout that has been saved, meaning a non-null
			// LayoutUri.
			if (!IsProjectOpen)
			{
				errorMessage = Resources.ExportErrorNoProjectOpened;
				return false;
			}

			if(application.LayoutUri==null)
			{
				errorMessage = Resources.ExportErrorLayoutNotSaved;
				return false;
			}

			errorMessage = string.Empty;
			return true;
		}


		/// <summary>
		/// <see cref="PathUtility.CreateDirectory"/> async creation causes Directory not found exception later when access to project files Insert mode is done, this method fixes this.
		/// </summary>
		/// <param name="localPackFolderPath">Directory path to be created.</param>
		private static void CreateDirectorySafe(string localPackFolderPath)
		{
			// creates the WoV mapped folder locally
			PathUtility.CreateDirectory(localPackFolderPath);

			// otherwise component extraction only happens sometimes (may only extract the files)
			for (int i = 0; i < 10 && Directory.Exists(localPackFolderPath) == false; i++)
			{
				// Polls up to 10 times, 20 ms apart (about 200 ms at most), and returns even if
				// the directory still does not exist.
				System.Threading.Thread.Sleep(20);
			}
		}

		/// <summary>
		/// Open or create the project if it does not exist yet.
		/// </summary>
		private bool CheckNeedOpenProject()
		{
			// Returns true only on the call that actually opened the project.
			if (!needOpenProject)
			{
				return false;
			}

			// The pack folder is mapped before EnsureOpenProject, because the project directory
			// lives inside it.
			ExtractWoVFilesFromLayout(this.application.World);

			this.projectHandler.EnsureOpenProject(GetWovMappedProjectDirectory(), GetLayoutName(this.application.LayoutUri));

			// Cleared before the components are processed, so a re-entrant call returns false
			// instead of opening again.
			needOpenProject = false;
			var hintComponents = this.application.World.Components;
			UpdateProjectWithAddedSimComponents(hintComponents);
			// After all objects exist, active devices on each KSS robot's controller are connected
			// to that robot's accessories interface.
			EnsureAllActiveDeviceComponentsAreConnectedWithRobots(hintComponents);
			this.objectStore.Solution.Save();
			return true;
		}

		private void CleanUpProject()
		{
			// Skipped for unsaved layouts and during paste.
			if (this.application.LayoutUri == null || executingPaste)
			{
				return;
			}

			// Any cell object without a mediator counts as absent from the scene and is deleted.
			// Option objects and objects with a 'Conveyor' property node are kept with a warning.
			using (var trans = new OsTrans(this.objectStore, "CleanUp project"))
			{
				// remove unneeded physicalObjects
				foreach (IPhysicalObject po in this.atomsServices.TheCell.PhysicalObjects.Where(p => !this.mediators.Keys.Contains((p as IObject).Id)))
				{
					// In case of loading option object of KSS version that has custom features.
					if (this.atomsResolver.IsOptionObject(po) ||
						po.PropertiesRoot.ContainsNode("Conveyor"))
					{
						Logger.Warn("Ignore deletion of extra physical object not present in scene: '" +
							this.objectStore.DomainObjectManager.GetPath(po) +
							"'");
						continue;
					}

					Logger.Warn("Delete extra physical object not present in scene: '" +
						this.objectStore.DomainObjectManager.GetPath(po) +
						"'");

					if (po is IKinematicMachine km)
					{
						new DeleteKinematicMachineCommand(this.objectStore).Execute(km);
					}
					else
					{
						new RemovePhysicalObjectCommand(this.objectStore).Execute(po);
					}
				}

				// remove unneeded deviceControllers
				foreach (IDeviceController dc in this.atomsServices.TheCell.DeviceControllers.Where(p => !this.mediators.Keys.Contains((p as IObject).Id)))
				{
					Logger.Warn("Delete extra device controller not present in scene: '" +
						this.objectStore.DomainObjectManager.GetPath(dc) +
						"'");

					// The controller's components are cleared before the controller itself is
					// deleted.
					dc.ControllerComponents.Clear();

					new DeleteDeviceControllerCommand(this.objectStore).Execute(dc);
				}

				trans.EndUpdate();
			}
		}

		private void ExtractWoVFilesFromLayout(ISimWorld simWorld)
		{
			this.InitializeCurrentPackFolder(simWorld);

			// The temp folder is wiped, recreated and waited for, and then the pack folder is
			// mapped to it.
			var localPackFolderPath = Path.Combine(ApplicationPaths.TempPath, WoVPackFolderName);
			// previous component files cleaned up
			DirectoryExtended.DeleteFailSafe(localPackFolderPath, recursive: true);
			CreateDirectorySafe(localPackFolderPath);
			this.currentPackFolder.PackFolder.MapFolder(localPackFolderPath);
		}

		private static void EnsureAllActiveDeviceComponentsAreConnectedWithRobots(IEnumerable<ISimComponent> simComponents)
		{
			foreach (var simRobot in simComponents.Where(c => c.IsKssRobot()))
			{
				var robotAccessoriesInterface = simRobot.GetAccessoriesInterface();
				var robotMachine = simRobot.GetDomainObject<IKinematicMachine>(WoVSystemPathPropertyName);
				var deviceController = robotMachine?.Controller;
				if (deviceController != null)
				{
					// Only non-kinematic active devices that have a scene component are
					// considered.
					foreach (IActiveDevice dev in deviceController.ActiveDevices.Where(d => !(d is IKinematicMachine)))
					{
						var simComponent = dev.GetSimComponent();
						if (simComponent != null)
						{
							IOneToOneInterface controllerConnection = EnsureControllerConnectionInterface(simComponent);
							if (controllerConnection != null && !controllerConnection.IsConnected)
							{
								// Each such device's controller connection is connected to the
								// robot's accessories interface when it is not yet connected.
								controllerConnection.Connect(robotAccessoriesInterface);
							}
						}
					}
				}
			}
		}

		private static IOneToOneInterface EnsureControllerConnectionInterface(ISimComponent simComponent)
		{
			// Robots never get a controller connection interface.
			if (simComponent.GetRobot() != null)
			{
				return null;
			}

			// already a controller connection
			var existingControllerConnectionInterface = simComponent.FindBehavior("ControllerConnection") as IOneToOneInterface;
			if (existingControllerConnectionInterface != null)
			{
				return existingControllerConnectionInterface;
			}

			// A component with an interface that has exactly one section and no fields gets no new
			// interface, and null is returned.
			if (simComponent.Behaviors.OfType<ISimInterface>().Any(simInterface => simInterface.Sections.Count == 1 && simInterface.Sections[0].Fields.Count == 0))
			{
				return null;
			}

			// The new interface is logical, named ControllerConnection and shown as 'Connect to
			// Robot'. A CompatibilitySection is added when it was created without sections.
			IOneToOneInterface controllerConnectionInterface = simComponent.RootNode.CreateBehavior<IOneToOneInterface>("ControllerConnection");
			controllerConnectionInterface.IsLogical = true;
			((IPropertyContainer)controllerConnectionInterface).SetPropertyValue("ConnectionEditName", "Connect to Robot");

			if (controllerConnectionInterface.Sections.Count == 0)
			{
				controllerConnectionInterface.CreateSection("CompatibilitySection");
			}

			return controllerConnectionInterface;
		}

		private static void SetBrakeTestActivePropertiesForExternalKinematics(ISimComponent component)
		{
			// The component must be linked to a kinematic machine, because the result is used
			// without a null check.
			var robotPositioner = component.GetDomainObject<IKinematicMachine>(WoVSystemPathPropertyName);
			foreach (var kinematicNode in robotPositioner.KinematicNodes)
			{
				kinematicNode.PropertiesRoot.SetValue(BrakeTestActivatedPropertiesRoot, true);
			}
		}

		private static void TryToAutoConnectAccessoriesInterfaceToParentRobot(ISimComponent childSimComponent)
		{
			// The parent's component must be a KSS robot with an accessories interface, and the
			// child must yield an unconnected controller connection.
			ISimComponent robot = childSimComponent?.RootNode.Parent?.Component;
			if (robot == null || !robot.IsKssRobot())
			{
				return;
			}

			IOneToManyInterface accessoriesInterface = robot.GetAccessoriesInterface();
			if (accessoriesInterface == null)
			{
				return;
			}

			IOneToOneInterface controllerConnectionInterface = EnsureControllerConnectionInterface(childSimComponent);
			if (controllerConnectionInterface == null || controllerConnectionInterface.IsConnected)
			{
				return;
			}

			// The connection is made at application idle, after the current geometry update has
			// finished.
			Application.Current.Dispatcher.BeginInvoke(
				DispatcherPriority.ApplicationIdle,
				new Action(() => controllerConnectionInterface.Connect(accessoriesInterface)));
		}

		private void TryToAutoConnectComponentToLastDropTarget(ISimComponent simComponent, ISimComponent dropTarget)
		{
			// The highlight is reset even when nothing ends up connected.
			dragDropHighlighting.ResetLastHighlighted();

			if (dropTarget == null)
			{
				return;
			}

			try
			{
				// Connection is tried in order: a compatible interface to the drop target's
				// workpiece positioner, then auto plug-and-play, then a ControllerConnection to a
				// KSS robot's accessories. The first success stops the sequence.
				IOneToManyInterface workpiecePositionerInterface = dropTarget.GetWorkpiecePositionerInterface();
				if (workpiecePositionerInterface != null)
				{
					ISimInterface compatibleInterface = simComponent.Behaviors.OfType<ISimInterface>()
						.FirstOrDefault(b => b.IsCompatibleWith(workpiecePositionerInterface));
					if (compatibleInterface != null)
					{
						workpiecePositionerInterface.Connect(compatibleInterface);
						return;
					}
				}

				if (IoC.Get<IAutoPlugPlayService>()?.AutoConnect(simComponent, dropTarget) != null)
				{
					return;
				}

				if (simComponent.Behaviors.FirstOrDefault(b => b.Name == "ControllerConnection") is IOneToOneInterface controller && dropTarget.IsKssRobot())
				{
					dropTarget.GetAccessoriesInterface()?.Connect(controller);
				}
			}
			catch
			{
				// do nothing
			}
		}

		private void HandleActiveDeviceConnection(ISimComponent simRobot, ISimInterface robotConnection, ISimInterface deviceConnection)
		{
			ISimComponent simDevice = deviceConnection.Node.Component;
			Logger.Info($"Accessories of '{simRobot.Name}' connected with interface '{deviceConnection.Name}' of component '{simDevice.Name}'");

			// Uses the device already linked to the component or a new one built from metadata.
			// The robot's controller comes from the robot's linked active device.
			IActiveDevice physicalObjectToAdd = simDevice.GetDomainObject<IActiveDevice>(WoVSystemPathPropertyName) ?? GetPhysicalObjectToAdd(simDevice) as IActiveDevice;
			IDeviceController robotSimController = simRobot.GetDomainObject<IActiveDevice>(WoVSystemPathPropertyName)?.Controller;
			if (physicalObjectToAdd == null || robotSimController == null)
			{
				return;
			}

			IActiveDevice addedPhysicalObject = physicalObjectToAdd;
			try
			{
				// Only a device not already on the robot's controller is added. The add command
				// may show an option dialog, and cancelling it leaves addedPhysicalObject null.
				if (!robotSimController.Equals(physicalObjectToAdd.Controller))
				{
					IAddKinematicMachineToControllerCommand addCommand = commandProvider.GetCommand<IAddKinematicMachineToControllerCommand>(objectStore);
					addCommand.Execute(robotSimController, physicalObjectToAdd, new AddOptionCommandDialogBehavior(objectStore, robotSimController));
					addedPhysicalObject = addCommand.AddedDevice;

					// After a successful add, code generation is flagged and the 'MadaService'
					// action runs if registered.
					RequestCodeGeneration(false, false, CodeGenerationFilter.None, null, System.Threading.CancellationToken.None);

					IoC.GetAll<IActionItem>().FirstOrDefault(a => a.Id == "MadaService")?.Execute();
				}
			}
			catch (OperationCanceledException)
			{
				addedPhysicalObject = null;
			}

			// When nothing was added, the interface connection is undone at idle. If the
			// Interfaces panel is open, it is cancelled and the Interfaces command is run again.
			if (addedPhysicalObject == null)
			{
				Application.Current.Dispatcher.BeginInvoke(
					DispatcherPriority.ApplicationIdle,
					new Action(() =>
					{
						if (!deviceConnection.IsConnected || !robotConnection.IsConnected)
						{
							return;
						}

						robotConnection.Disconnect(deviceConnection);

						ICommandRegistry commandRegistry = IoC.Get<ICommandRegistry>();
						ICommandHostPanel commandHostPanel = commandRegistry.CommandPanels.FirstOrDefault(p => p.ActiveViewItem?.AssociatedCommandId == "Interfaces");
						if (commandHostPanel == null)
						{
							return;
						}

						commandHostPanel.Cancel();
						commandRegistry.FindItem("Interfaces")?.Execute();
					}));

				return;
			}

			RegisterMediator(addedPhysicalObject, () => new PhysicalObjectMediator(simDevice, addedPhysicalObject, application, objectStore));
		}

		private void OnAccessoriesConnected(object sender, InterfaceConnectPostEventArgs e)
		{
			if (sender is not IOneToManyInterface accessoriesInterface)
			{
				return;
			}

			var robot = accessoriesInterface.Node.Component;
			// Only connections on a KSS robot's accessories interface are handled.
			if (robot?.IsKssRobot() != true)
			{
				return;
			}

			HandleActiveDeviceConnection(robot, accessoriesInterface, e.OtherInterface);
		}

		private void OnAccessoriesDisconnected(object sender, InterfaceConnectPostEventArgs e)
		{
			// The disconnected component's linked active device is removed from its controller.
			// The sender is not checked here.
			var controller = e.OtherInterface?.Node?.Component?.GetDomainObject<IActiveDevice>(WoVSystemPathPropertyName);
			if (controller == null)
			{
				return;
			}

			var removeDeviceCommand = commandProvider.GetCommand<IRemoveDeviceFromControllerCommand>(objectStore);
			removeDeviceCommand.Execute(controller);
		}
	}
}
