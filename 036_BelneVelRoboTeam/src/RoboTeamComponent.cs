/*
 * Connects the robot-team feature to the host component framework by supplying its commands,
 * diagram toggle commands, code-generation transformers and a few services. Its event
 * subscriptions and service lookups are set up only once StartupCompleting fires. From then on,
 * opening a solution creates a ModelUpdater and initialises the safety connection manager, and
 * closing it closes open editors and disposes the updater. Each TransformationStarted rebuilds the
 * IP handler that GetTransformer passes to new RoboTeamTransformer instances. The diagram tool
 * commands set ActiveCommand and raise ActiveCommandChanged, and their state callbacks report the
 * current tool as active.
 */
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.AtomsServicesInterfaces.KinematicMachineServices;
using BelneVel.CodeGeneration;
using BelneVel.CodeGeneration.PlugIn;
using BelneVel.CoreUtil.Logging;
using BelneVel.RoboTeam.CodeGeneration;
using BelneVel.RoboTeam.DataAccess;
using BelneVel.RoboTeam.Import;
using BelneVel.RoboTeam.Interfaces;
using BelneVel.RoboTeam.ModelUpdate;
using BelneVel.RoboTeam.XmlFileHelper;
using BelneVel.TransformationService;
using BelneVel.WorkVisualCommonUI.DiagramControl.Interfaces;
using BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;

namespace BelneVel.RoboTeam
{
    public class RoboTeamComponent : SyritiaComponent, IPlugInSource, IDiagramProvider, IServiceProvider
    {
        #region Fields
        /// <summary>
        /// Editors keyed by the domain object they show, with an initial capacity of 3; DiagramHelp
        /// uses the first entry's frame and OnSolutionClosing closes every frame held here.
        /// </summary>
        private readonly IDictionary<INamedDomainObject, IEditorFrame2> openEditors = new Dictionary<INamedDomainObject, IEditorFrame2>(3);
        /// <summary>
        /// Rebuilt on every TransformationStarted and handed to each RoboTeamTransformer created
        /// afterwards; it stays null until the first transformation starts.
        /// </summary>
        private RoboTeamIpHandler roboTeamIpHandler;
        private ITransformationService transformationService;
        /// <summary>
        /// Resolved in the StartupCompleting handler; OnSolutionOpened, OnTransformationStarted and
        /// the importer built in GetService all read it.
        /// </summary>
        private IAtomsServices atomsService;
        /// <summary>
        /// Filled lazily by the Commands getter on first access and reused afterwards.
        /// </summary>
        private Command[] commands;
        private Command[] diagramCommands;
        private IContext mergeStateChangedContext;
        /// <summary>
        /// Set only between OnSolutionOpened and OnSolutionClosed; MergeStateChanged uses it to
        /// refresh the model after a merge.
        /// </summary>
        private ModelUpdater modelUpdater;
        private IObjectStore objectStore;
        private IContext toolPanelContext;
        private IUIFramework2 uiFramework;
        private IUIFramework2 uiFramework2;
        /// <summary>
        /// Cached on the first GetService request for the configuration service, so later requests
        /// share one instance.
        /// </summary>
        private IControllerNetworkConfigurationService controllerNetworkConfigurationService;
        #endregion
        #region Properties
        public IPlatformModel Model
        {
            get
            {
                return null;
            }
        }
        public IList<IPostProcessor<IPlatformModel>> PostProcessors
        {
            get
            {
                return new List<IPostProcessor<IPlatformModel>>();
            }
        }

        public ITransformationProfile Profile { get; set; }

        /// <summary>
        /// Returns at most one transformer. For example, T = IDeviceController with a non-Sunrise
        /// target device yields one RoboTeamTransformer, while an unrelated T or a Sunrise target
        /// yields an empty list.
        /// </summary>
        public IList<ITransformer<T, IPlatformModel>> GetTransformer<T>()
        {
            var result = new List<ITransformer<T, IPlatformModel>>();
            // Profile must be set before this call, since its TargetDevice is read here.
            if (Profile.TargetDevice.IsSunriseController())
            {
                return result;
            }
            // IsAssignableFrom also matches a T that derives from IDeviceController; the cast
            // below succeeds only if RoboTeamTransformer implements ITransformer for that T.
            if (typeof(IDeviceController).IsAssignableFrom(typeof(T)))
            {

                result.Add((ITransformer<T, IPlatformModel>)
                    new RoboTeamTransformer(roboTeamIpHandler, atomsService));
            }
            return result;
        }

        /// <summary>
        /// Builds a new IP handler for each transformation from the current cell, the object-store
        /// parameter accessors and the network configuration service. It then writes out the
        /// messages the handler collected.
        /// </summary>
        private void OnTransformationStarted(object sender, EventArgs e)
        {
            var messageHandler = new RoboTeamBuildMessageHandler();
            var roboTeamServices = new RoboTeamServices(atomsService.TheCell);
            var controllerParametersFactory = new ControllerParametersFactory(PropertiesAccessorFactory.GetInstance(objectStore));
            // This local shadows the cached field and comes from the object store's services
            // rather than from this component's GetService.
            var controllerNetworkConfigurationService = ObjectStore.GetService<IControllerNetworkConfigurationService>();
            roboTeamIpHandler = new RoboTeamIpHandler(controllerParametersFactory, new KNetIpHandler(), roboTeamServices, messageHandler, controllerNetworkConfigurationService);
            // Runs after the handler's constructor, so messages it reported during construction
            // are written out.
            messageHandler.WriteMessages();
        }

        #region Events
        public event EventHandler<ActiveCommandChangedEventArgs> ActiveCommandChanged;
        #endregion
        #region ISyritiaComponent
        /// <summary>
        /// Built on first access and cached; later calls return the same array.
        /// </summary>
        public override IEnumerable Commands
        {
            get
            {
                if (commands == null)
                {
                    InitializeCommands();
                }

                return commands;
            }
        }
        #endregion
        #region IDiagramProvider
        public IEnumerable DiagramToggleCommands
        {
            get
            {
                if (diagramCommands == null)
                {
                    InitializeDiagramCommands();
                }
                return diagramCommands;
            }
        }
        #endregion
        /// <summary>
        /// Looks up the service only while no store is held, so a store assigned through the setter
        /// takes precedence, and a failed lookup is retried on the next read.
        /// </summary>
        public IObjectStore ObjectStore
        {
            get
            {
                if (objectStore == null)
                {
                    objectStore = GetService(typeof(IObjectStore)) as IObjectStore;
                }
                return objectStore;
            }
            set { objectStore = value; }
        }
        public IContext ToolPanelContext
        {
            get
            {
                if (toolPanelContext == null)
                {
                    // Looked up by name once and cached; SetToolPanel writes its Value.
                    toolPanelContext = UIFramework2.GetContext("BelneVel.BrisaLio.ToolPanel");
                }
                return toolPanelContext;
            }
        }
        public IUIFramework2 UIFramework2
        {
            get
            {
                if (uiFramework2 == null)
                {
                    uiFramework2 = GetService(typeof(IUIFramework2)) as IUIFramework2;
                }

                return uiFramework2;
            }
        }
        #endregion
        #region Properties
        internal DiagramCommandsEnum ActiveCommand { get; private set; }

        internal IUIFramework2 UIFramework
        {
            get
            {
                // The result is cached after the first successful lookup; a null result leaves the
                // field null, so the lookup is repeated on the next access.
                return uiFramework ?? (uiFramework = GetService(typeof(IUIFramework2)) as IUIFramework2);
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Linear search over Commands by OriginalName, using case-sensitive ordinal comparison;
        /// returns null when nothing matches.
        /// </summary>
        public Command GetCommand(string name)
        {
            return Commands.Cast<Command>().FirstOrDefault(command => command.OriginalName.Equals(name));
        }
        public CommandInfo GetCommandInfoForCommand(Command command)
        {
            var commandManager = GetService(typeof(ISyritiaCommandManager)) as ISyritiaCommandManager;
            if (commandManager != null)
            {
                return commandManager.GetCommandInfo(command.OriginalName);
            }
            return null;
        }
        /// <summary>
        /// Offers diagram help only when exactly one context object is given and it is a team or a
        /// robots network; any other input returns null.
        /// </summary>
        public Command GetHelpCommand(params object[] context)
        {
            if (context.Length == 1)
            {
                if (context[0] is IRoboTeam || context[0] is IRobotsNetwork)
                {
                    return GetCommand("BelneVel.DiagramHelpCommand");
                }
            }

            return null;
        }
        /// <summary>
        /// Falls back to unspecifiedKinematic when IAtomsServices cannot be resolved.
        /// </summary>
        public KinematicType GetKinemaitcType(IKinematicMachine kinematicMachine)
        {
            var atomsService = GetService(typeof(IAtomsServices)) as IAtomsServices;
            if (atomsService != null)
            {
                return atomsService.GetKinematicMachineServices(kinematicMachine).GetTypeOfKinematic();
            }
            else
            {
                return KinematicType.unspecifiedKinematic;
            }
        }
        /// <summary>
        /// Answers two service types itself and passes every other type to the base.
        /// INetworkImporter gets a new instance on each call, while the configuration service is
        /// created once and then cached.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(INetworkImporter))
            {
                // Wires in the atomsService field, which is null until the startup handler has
                // run.
                return new NetworkImporter(atomsService,
                    (IExternalFileProvider)GetService(typeof(IExternalFileProvider)),
                    new ControllerParametersFactory(PropertiesAccessorFactory.GetInstance(ObjectStore)));
            }
            if (serviceType == typeof(RoboTeam.Interfaces.IControllerNetworkConfigurationService))
            {
                return controllerNetworkConfigurationService ??
                    (controllerNetworkConfigurationService = new ControllerNetworkConfigurationService(new FileModelFactory()));
            }

            return base.GetService(serviceType);
        }

        public override void Initialize()
        {
            base.Initialize();
            // Deferred until startup is completing, so atomsService, transformationService and the
            // solution handlers stay unset until then.
            ComponentFramework.StartupCompleting += (sender, e) =>
            {
                ObjectStore.Solution.SolutionOpened += OnSolutionOpened;
                ObjectStore.Solution.SolutionClosing += OnSolutionClosing;
                ObjectStore.Solution.SolutionClosed += OnSolutionClosed;
                atomsService = GetService(typeof(IAtomsServices)) as IAtomsServices;
                mergeStateChangedContext = UIFramework2.GetContext("BelneVel.MergeStateChanged");
                // Reacts to merge-state changes, where MergeStateChanged acts only on the value
                // "done".
                mergeStateChangedContext.ValueChanged += MergeStateChanged;
                transformationService = GetService(typeof(ITransformationService)) as ITransformationService;
                if (transformationService != null)
                {
                    transformationService.TransformationStarted += OnTransformationStarted;
                }
            };
            // Override TimeLine.DesiredFrameRateProperty default value (Default is Infinity) invalidates render engine when diagram is empty
            Timeline.DesiredFrameRateProperty.OverrideMetadata(typeof(Timeline),
                new FrameworkPropertyMetadata { DefaultValue = 25 });
        }
        /// <summary>
        /// Sets the toolpanel for the diagrams on the component activation only.
        /// </summary>
        /// <param name="toolPanelName">Name of the tool panel for diagram to show.</param>
        internal void SetToolPanel(string toolPanelName)
        {
            // Writes the panel name into the cached tool panel context.
            ToolPanelContext.Value = toolPanelName;
        }
        #endregion
        #region IchangeActiveCommand Implementation
        /// <summary>
        /// Stores the chosen tool before notifying listeners, so handlers of ActiveCommandChanged
        /// and the state callbacks both see the new value.
        /// </summary>
        private void ActivateCommand(DiagramCommandsEnum command)
        {
            ActiveCommand = command;
            if (ActiveCommandChanged != null)
            {
                ActiveCommandChanged(this, new ActiveCommandChangedEventArgs(ActiveCommand));
            }
        }
        #endregion
        #region Commands
        /// <summary>
        /// Runs the host help command with the window context and control of the first open editor
        /// frame.
        /// </summary>
        private void DiagramHelp(object context, object[] parameters)
        {
            var commandManager = ComponentFramework.GetService(typeof(ISyritiaCommandManager))
                                    as ISyritiaCommandManager;
            if (commandManager != null)
            {
                var helpCommand = commandManager.GetCommandInfo("BrisaLio.Help.Help");
                var editorFrame = openEditors.FirstOrDefault().Value;
                helpCommand.Execute(editorFrame.WindowContext, editorFrame.Control as System.Windows.Forms.Control, new object[] { });
            }
        }
        #region GetCommandState
        private CommandStates GetDiagramHelpCommandState(object context, object[] parameters)
        {
            return CommandStates.Show;
        }
        private CommandStates GetRemoveMotionmasterCommandState(object context, object[] parameters)
        {
            return CommandStates.Show;
        }

        private CommandStates GetRemoveSafetymasterCommandState(object context, object[] parameters)
        {
            return CommandStates.Show;
        }

        private CommandStates GetRoboTeamEditorCommandState(DiagramCommandsEnum command)
        {
            // Example: with ActiveCommand set to SelectTool, the select command reports Show |
            // Active and the define-relation command reports only Show.
            return ActiveCommand == command ? CommandStates.Show | CommandStates.Active : CommandStates.Show;
        }

        private CommandStates GetSetClockMasterCommandState(object context, object[] parameters)
        {
            // Reports Hide, so the clock master command is not shown.
            return CommandStates.Hide;
        }

        /// <summary>
        /// The two tool-selection commands are created again in InitializeDiagramCommands, so each
        /// array holds its own instances.
        /// </summary>
        private void InitializeCommands()
        {
            commands = new Command[]
            {
                    new GlobalSyritiaCommand("BelneVel.SelectInRoboTeamEditor",
                        () => ActivateCommand( DiagramCommandsEnum.SelectTool),
                        () => GetRoboTeamEditorCommandState(DiagramCommandsEnum.SelectTool)),
                    new GlobalSyritiaCommand("BelneVel.DefineRelationInRoboTeamEditor",
                        () => ActivateCommand( DiagramCommandsEnum.DefineRelationTool),
                        () => GetRoboTeamEditorCommandState(DiagramCommandsEnum.DefineRelationTool)),
                    new GlobalSyritiaCommand("BelneVel.RemoveMotionMasterCommand",RemoveMotionMaster,
                                    GetRemoveMotionmasterCommandState),
                    new GlobalSyritiaCommand("BelneVel.SetClockMasterCommand", SetClockMaster, GetSetClockMasterCommandState),
                    new GlobalSyritiaCommand("BelneVel.RemoveSafetyMasterCommand",RemoveSafetymaster,
                                    GetRemoveSafetymasterCommandState),
                    new GlobalSyritiaCommand("BelneVel.DiagramHelpCommand",
                                    DiagramHelp, GetDiagramHelpCommandState),
                    new GlobalSyritiaCommand("BelneVel.RemoveGeometricRelationCommand",
                                    DiagramHelp, GetDiagramHelpCommandState)
            };
        }

        /// <summary>
        /// Only the select and define-relation tools are offered as diagram toggles.
        /// </summary>
        private void InitializeDiagramCommands()
        {
            diagramCommands = new Command[]
            {
                new GlobalSyritiaCommand("BelneVel.SelectInRoboTeamEditor",
                        () => ActivateCommand( DiagramCommandsEnum.SelectTool),
                        () => GetRoboTeamEditorCommandState(DiagramCommandsEnum.SelectTool)),
                new GlobalSyritiaCommand("BelneVel.DefineRelationInRoboTeamEditor",
                        () => ActivateCommand( DiagramCommandsEnum.DefineRelationTool),
                        () => GetRoboTeamEditorCommandState(DiagramCommandsEnum.DefineRelationTool))
            };
        }
        #endregion
        #endregion
        #region Methods
        /// <summary>
        /// Only the value "done" triggers work: the model is updated, then a new importer imports
        /// the network addresses. Any exception is logged instead of being passed back to whoever
        /// raised the event.
        /// </summary>
        private void MergeStateChanged(object sender, ContextValueChangedEventArgs eventArgs)
        {
            try
            {
                var state = eventArgs.NewValue as string;
                if (state == "done")
                {
                    modelUpdater.Update(true);
                    ((INetworkImporter)GetService(typeof(INetworkImporter))).ImportNetworkAddresses();
                }
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
            }
        }

        private void OnSolutionClosed(object sender, EventArgs e)
        {
            // The null check makes a second close, or a close without a prior open, do nothing.
            if (modelUpdater != null)
            {
                modelUpdater.Dispose();
                modelUpdater = null;
            }
        }

        private void OnSolutionClosing(object sender, SolutionCancelEventArgs e)
        {
            // Copies the values first, so openEditors itself is not being enumerated while the
            // frames close.
            foreach (var editor in new List<IEditorFrame2>(openEditors.Values))
            {
                editor.Close();
            }
            RoboTeamSafetyConnectionManager.Reset();
        }

        private void OnSolutionOpened(object sender, EventArgs e)
        {
            // Depends on atomsService, which the startup handler resolves.
            modelUpdater = new ModelUpdater(atomsService.TheCell, ObjectStore, new MeasurementDataAccessorFactory(ObjectStore, atomsService.TheCell));
            RoboTeamSafetyConnectionManager.Init(atomsService.TheCell, ObjectStore);
        }
        #endregion
        #region Commands
        /// <summary>
        /// Expects parameters[0] to be the motion master and parameters[1] the team member. Missing
        /// or wrongly typed parameters, or a master not listed in the member's MotionMasters, leave
        /// the model unchanged.
        /// </summary>
        private void RemoveMotionMaster(object context, object[] parameters)
        {
            if (parameters != null && parameters.Length >= 2)
            {
                var motionMaster = parameters[0] as IKinematicMachine;
                var teamMember = parameters[1] as IKinematicMachine;
                if (motionMaster != null && teamMember != null)
                {
                    // Copies MotionMasters into a collection so the membership test below can use
                    // Contains.
                    var teamMembers = new ObservableCollection<IKinematicMachine>();
                    foreach (var member in teamMember.MotionMasters)
                    {
                        teamMembers.Add(member);
                    }
                    if (teamMembers.Contains(motionMaster))
                    {
                        new RemoveMotionMasterCommand(ObjectStore, teamMember) { MotionMaster = motionMaster }.Execute();
                    }
                }
            }
        }
        /// <summary>
        /// Expects the master controller first and the slave second; fewer than two parameters or
        /// other types do nothing.
        /// </summary>
        private void RemoveSafetymaster(object context, object[] parameters)
        {
            if (parameters != null && parameters.Length >= 2)
            {
                var master = parameters[0] as IDeviceController;
                var slave = parameters[1] as IDeviceController;
                if (master != null && slave != null)
                {
                    new RemoveSafetyMasterCommand(ObjectStore) { Master = master, Slave = slave }.Execute();
                }
            }
        }
        /// <summary>
        /// Acts only on exactly two parameters: a controller, followed by the network it becomes
        /// time master of.
        /// </summary>
        private void SetClockMaster(object context, object[] parameters)
        {
            if (parameters != null)
            {
                if (parameters.Length == 2)
                {
                    if (parameters[0] is IDeviceController && parameters[1] is IRobotsNetwork)
                    {
                        var timeMaster = parameters[0] as IDeviceController;
                        var net = parameters[1] as IRobotsNetwork;

                        new SetTimeMasterCommand(objectStore) { Network = net, TimeMaster = timeMaster }.Execute();
                    }
                }
            }
        }
        #endregion
    }
}
