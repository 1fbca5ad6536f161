/*
 * Tracks the selected robot and, while a program runs, records stop-motion data and a swept volume
 * between a chosen start and end position statement, optionally storing the resulting geometry in
 * a chosen component. OnServiceLoaded fills the component and material lists, resets the fields
 * and subscribes to world, simulation, selection, tool and program events. The visualization
 * service is only available after Initialize has run. Each executed position statement reaches
 * HandleStartStop, whose start and stop paths both call StartStopSimulation and StartSweptVolume.
 * PrevPositionStatement gates those paths across a run, and most state shown in the UI lives in
 * ServiceProperties.
 */
using Caliburn.Micro;
using Landalia.Logging;
using LanviTix.AtomsUtils;
using LanviTix.MotionSimulationInterface;
using LanviTix.ProgrammingCore.Programs.Observer;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
using LanviTix.StoppingDistance.ActionProperties;
using LanviTix.StoppingDistance.Extensions;
using LanviTix.StoppingDistance.Properties;
using LanviTix.StoppingDistance.ViewModels;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Windows;
using TelveVo.Create3D;
using TelveVo.Create3D.Rrs;
using TelveVo.UX.Shared;

namespace LanviTix.StoppingDistance.Service
{
    /// <summary>
    /// Exported under both interfaces with the Shared policy, so MEF hands every importer the same
    /// instance and all per-robot state here exists once per container.
    /// </summary>
    [Export(typeof(IStoppingDistanceService))]
    [Export(typeof(IPlugin))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class StoppingDistanceService : IStoppingDistanceService, IPlugin
    {
        #region fields

        /// <summary>
        /// Left at its default value of 0. It is the fallback stop type when StopType has no stored
        /// value, and any value other than DriveRampStop switches off deviation path visualization.
        /// </summary>
        public static readonly int RampStop;
        /// <summary>
        /// Stop type 2 is the default written by InitToDefault and the only value for which
        /// StartStopSimulationIfCollectData turns on path visualization.
        /// </summary>
        public static readonly int DriveRampStop = 2;
        /// <summary>
        /// Name of the geometry feature that holds stop results inside the store component.
        /// CreateStopSimulationResultFeature deletes and recreates it by this name, and
        /// ClearGeometries deletes it.
        /// </summary>
        public static readonly string stopSimulationResultFeatureName = "VC_StopSimulationResult";
        /// <summary>
        /// Property name looked up on inline motion statements, so that start or end points with
        /// blending turned on are refused.
        /// </summary>
        private static readonly string Isblendingenabled = "IsBlendingEnabled";

#pragma warning disable S3218 // Inner class members should not shadow outer class "static" or type members

        /// <summary>
        /// Resolved lazily through MEF. Application returns null while this import is unset, and
        /// RemoveEventHandlers and SubscribeEventHandlers check for that before touching the world.
        /// </summary>
        [Import]
        protected Lazy<IApplication> _applicationLazy;

        /// <summary>
        /// Backing field for UseRcsProperty. It holds the robot controller's "UseRcs" property so
        /// that its change notification can re-run the lock evaluation and the selection handling.
        /// </summary>
        protected IProperty _useRCSProperty;

        private readonly IAtomsResolver _atomsResolver;

        private readonly IMessageService _messageService;

        /// <summary>
        /// Resolved from the Caliburn.Micro container when the instance is constructed. It supplies
        /// StatementRemoving, which clears a start or end statement that is deleted.
        /// </summary>
        private readonly IProgramsObserver _observer = IoC.Get<IProgramsObserver>();

        private readonly ISelectionManager _selectionManager;

        /// <summary>
        /// Supplies the teach context's active robot, which GetSelectedRobotComponent uses as a
        /// fallback.
        /// </summary>
        internal readonly ITeachContext _teachContext;

        private readonly IToolMonitoringAppServiceOptionProxy _toolMonitoringService;

        private readonly IToolMonitoringSpheresAppService _sphereMonitoringService;

        /// <summary>
        /// Lazy, so the visualization service is created only in Initialize, which copies its value
        /// into the StopVisualization property.
        /// </summary>
        private readonly Lazy<IStopMotionSimulationVisualizationService> stopVisualization;

        /// <summary>
        /// Cached on first use by the DeviceControllerTracker property.
        /// </summary>
        private IDeviceControllerTracker _deviceControllerTracker;

        private readonly ILogger logger = LoggerFactory.GetLogger<StoppingDistanceService>();

        /// <summary>
        /// Index of the end statement within its routine's statement list. -2 means not chosen, and
        /// -1 means IndexOf did not find the statement.
        /// </summary>
        protected int _endPointIndex;

        protected IPositionStatement _endPositionStatement;

        private IExecutor _executor;

        /// <summary>
        /// The robot component currently bound to the panel. Both precheck methods skip work when
        /// the same component is selected again, and UseRcs_PropertyChanged clears this field to
        /// force a full rebind.
        /// </summary>
        private ISimComponent _selectedRrsRobotComponent;

        /// <summary>
        /// A node list reused for the swept volume interface and refilled each time collection
        /// starts.
        /// </summary>
        private List<NodeListEntry> _selectedSweptGeometryNodes;

        protected int _startPointIndex;

        protected IPositionStatement _startPositionStatement;

        /// <summary>
        /// Geometry feature under the store component that receives stop results when geometries
        /// are stored.
        /// </summary>
        private IGeometryFeature? _stopGeometryStore;

        /// <summary>
        /// Stop motion simulator of the selected robot instance. SetStopVisualizer sets it and
        /// shares it with StopVisualization.
        /// </summary>
        private IRrsStopMotionSimulator? _stopMotionSimulator;

        /// <summary>
        /// True while stop data collection runs. Together with _sweptVolumeInterfaceStarted it
        /// tells deactivation and program end whether a run still has to be closed.
        /// </summary>
        private bool _stopMotionStarted;

        private StoppingDistanceProperties _stoppingDistanceProperties;

        private ISweptVolume? _sweptVolumeInterface;

        /// <summary>
        /// True between Begin and End of swept volume generation. CallNextSweptVolume keeps
        /// rescheduling itself only while this flag is set.
        /// </summary>
        private bool _sweptVolumeInterfaceStarted;

        /// <summary>
        /// Set by the executor's ProgramFinished event and reset whenever StartStopSimulation
        /// passes its prechecks. CallNextSweptVolume reads it to end its callback chain.
        /// </summary>
        private bool _programFinished;

        private IMotionSimulation motionSimulation;

        /// <summary>
        /// Non-null while a silent run is active. Execute refuses to start a second run until
        /// SilentExecutorReset clears it.
        /// </summary>
        private ISilentExecutor silentExecutor;

#pragma warning restore S3218 // Inner class members should not shadow outer class "static" or type members
        #endregion fields

        #region EventHandler

        /// <summary>
        /// Raised by CreateStopSimulationResultFeature with the new feature as the sender, in place
        /// of a tree-changed notification.
        /// </summary>
        public event EventHandler<FeatureTreeChangedEventArgs> StopSimulationResultFeatureCreated;

        #endregion EventHandler

        #region ctor

        /// <summary>
        /// All collaborators come from MEF. They are only stored here, and several methods guard
        /// them with null-conditional calls.
        /// </summary>
        [ImportingConstructor]
        public StoppingDistanceService(
            [Import] IToolMonitoringAppServiceOptionProxy toolMonitoringService,
            [Import] IAtomsResolver atomsResolver,
            [Import] IMessageService messageService,
            [Import] ISelectionManager selectionManager,
            [Import] ITeachContext teachContext,
            [Import] Lazy<IStopMotionSimulationVisualizationService> stopVisualization,
            [Import] IToolMonitoringSpheresAppService sphereMonitoringService,
            [Import] IMotionSimulation motionSimulation)
        {
            _messageService = messageService;
            _selectionManager = selectionManager;
            _teachContext = teachContext;
            _toolMonitoringService = toolMonitoringService;
            _sphereMonitoringService = sphereMonitoringService;
            _atomsResolver = atomsResolver;
            this.motionSimulation = motionSimulation;
            this.stopVisualization = stopVisualization;
            // At construction _stopMotionSimulator is still null, so this takes the else branch
            // and, with withMessage false, returns false without printing anything.
            IsStopType(false, false);
        }

        /// <summary>
        /// Disposes the visualization service, read back from ServiceProperties, when the instance
        /// is finalized.
        /// </summary>
        ~StoppingDistanceService()
        {
            ((IDisposable)StopVisualization)?.Dispose();
        }

        #endregion ctor

        #region Init

        /// <summary>
        /// Materializes the lazy import and stores it in ServiceProperties. Code that reads
        /// StopVisualization depends on this having run.
        /// </summary>
        public void Initialize()
        {
            StopVisualization = stopVisualization.Value;
        }

        public void Exit()
        {
        }

        /// <summary>
        /// Created on first access and kept for the life of the instance. Most state shared with
        /// the UI lives in this property bag, including the visualization service and the store
        /// component.
        /// </summary>
        public StoppingDistanceProperties ServiceProperties
        {
            get
            {
                _stoppingDistanceProperties = _stoppingDistanceProperties ?? new StoppingDistanceProperties();
                return _stoppingDistanceProperties;
            }
        }

        /// <summary>
        /// The lists are filled before the fields are reset. Subscribing comes last because it
        /// immediately runs SelectionManager_SelectionChanged, which expects the reset fields, such
        /// as a null _selectedRrsRobotComponent, to be in place.
        /// </summary>
        public void OnServiceLoaded()
        {
            FillMaterialList();
            FillComponentList();
            InitPropertiesAndFields();
            HandleAppWorldEventHandlers(EventHandlerStatus.Subscribe);
        }

        public void OnServiceDeactivate()
        {
            // A run that is still collecting is closed with StopSimulation(null) before geometries
            // are dropped and handlers are removed. StopSimulation returns early when a start
            // statement is set but was never reached.
            if (_stopMotionStarted || _sweptVolumeInterfaceStarted)
            {
                StopSimulation(null);
            }

            // Geometries survive deactivation only when storing is enabled.
            if (!ServiceProperties.GetValue(StoppingDistanceProperties.IsStoreGeometries, false))
            {
                ClearGeometries();
            }

            HandleAppWorldEventHandlers(EventHandlerStatus.Remove);
        }

        public void Reset()
        {
            InitToDefault();
        }

        /// <summary>
        /// Builds a title from the names of the checked spheres, each followed by "; ". For
        /// example, with A and B checked and C unchecked the result is "A; B; ". With none checked,
        /// the SelectSpheres resource text is used.
        /// </summary>
        public void RefreshSpheresTitle()
        {
            var spheres = ServiceProperties.GetValue(StoppingDistanceProperties.SpheresData, new Dictionary<ISafetyToolSphereDtoWithValueObjects, bool>());
            var descStr = new StringBuilder();
            foreach (var sp in spheres)
            {
                if (sp.Value)
                {
                    descStr.Append(sp.Key.Name);
                    descStr.Append("; ");
                }
            }

            if (descStr.ToString().Length == 0)
            {
                descStr.Append(Resources.SelectSpheres);
            }

            ServiceProperties.SetValue(StoppingDistanceProperties.SpheresTitle, descStr.ToString());
        }

        /// <summary>
        /// Removes the preview geometry and, when the store component is still valid, its stored
        /// stop and swept volume features. It then clears the swept volume item and requests one
        /// render.
        /// </summary>
        public void ClearGeometries()
        {
            StopVisualization?.ClearGeometry();

            if (StoredComponent?.IsValid == true)
            {
                _stopGeometryStore = StoredComponent.FindFeature(stopSimulationResultFeatureName) as IGeometryFeature;
                _stopGeometryStore?.Delete();
                (StoredComponent.FindFeature("VC_SweptVolumeResult") as IGeometryFeature)?.Delete();
            }

            if (_sweptVolumeInterface?.ValidOrDefault() != null)
            {
                _sweptVolumeInterface.Clear();
            }

            IoC.Get<IRenderService>()?.RequestRender();
        }

        #endregion Init

        #region Properties/Variables

        /// <summary>
        /// Resolved from the container on first access and then cached. It is virtual, so a derived
        /// class can supply another tracker.
        /// </summary>
        protected virtual IDeviceControllerTracker DeviceControllerTracker
        {
            get
            {
                _deviceControllerTracker = _deviceControllerTracker ?? IoC.Get<IDeviceControllerTracker>();
                return _deviceControllerTracker;
            }
        }

        /// <summary>
        /// Setting the end statement also publishes the name of its first position as EndPointName,
        /// or "None" for null. OnProgramFinished relies on "None" to detect that no end was chosen.
        /// </summary>
        protected virtual IPositionStatement EndPositionStatement
        {
            get => _endPositionStatement;

            set
            {
                _endPositionStatement = value;

                if (_endPositionStatement == null)
                {
                    ServiceProperties.SetValue(StoppingDistanceProperties.EndPointName, "None");
                    return;
                }

                ServiceProperties.SetValue(StoppingDistanceProperties.EndPointName, _endPositionStatement.Positions.First().Name);
            }
        }

        /// <summary>
        /// The last start or end statement handled in the current run; null means no start has
        /// fired yet. CheckStartCondition fires only while it is null, and
        /// Simulation_SimulationReset clears it.
        /// </summary>
        protected virtual IPositionStatement PrevPositionStatement { get; set; }

        /// <summary>
        /// Mirrors EndPositionStatement for the start point and writes StartPointName.
        /// </summary>
        protected virtual IPositionStatement StartPositionStatement
        {
            get => _startPositionStatement;

            set
            {
                _startPositionStatement = value;

                if (_startPositionStatement == null)
                {
                    ServiceProperties.SetValue(StoppingDistanceProperties.StartPointName, "None");
                    return;
                }

                ServiceProperties.SetValue(StoppingDistanceProperties.StartPointName, _startPositionStatement.Positions.First().Name);
            }
        }

        private IApplication Application => _applicationLazy?.Value;

        /// <summary>
        /// The setter moves both event subscriptions from the old executor to the new one.
        /// Reassigning therefore never leaves handlers on a stale executor, and assigning the same
        /// executor again still leaves a single subscription.
        /// </summary>
        private IExecutor Executor
        {
            get => _executor;

            set
            {
                if (_executor != null)
                {
                    _executor.StatementExecuted -= Executor_StatementExecuted;
                    _executor.ProgramFinished -= OnExecutorProgramFinished;
                }

                _executor = value;

                if (_executor != null)
                {
                    _executor.StatementExecuted += Executor_StatementExecuted;
                    _executor.ProgramFinished += OnExecutorProgramFinished;
                }
            }
        }

        /// <summary>
        /// Kept in the ServiceProperties entry named StopVisualization, so the UI side sees the
        /// same instance. The setter writes only when the reference changes.
        /// </summary>
        private IStopMotionSimulationVisualizationService StopVisualization
        {
            get => ServiceProperties.Properties.FirstOrDefault(p => p.Name == StoppingDistanceProperties.StopVisualization).Value as IStopMotionSimulationVisualizationService;
            set
            {
                if (ServiceProperties.Properties.FirstOrDefault(p => p.Name == StoppingDistanceProperties.StopVisualization).Value != value)
                {
                    ServiceProperties.Properties.FirstOrDefault(p => p.Name == StoppingDistanceProperties.StopVisualization).Value = value;
                }
            }
        }

        /// <summary>
        /// The setter moves the ObjectInvalidated subscription to the new component, and
        /// invalidation sets this property back to null. A null value always passes the change
        /// check, because value?.Equals(...) is then null rather than true.
        /// </summary>
        private ISimComponent StoredComponent
        {
            get => ServiceProperties.GetValue(StoppingDistanceProperties.SelectedStoreComponent, (ISimComponent)null);

            set
            {
                var StoredC = this.StoredComponent;
                if (value?.Equals(StoredC) != true)
                {
                    if (StoredC != null)
                    {
                        ((IWrapper)StoredC).ObjectInvalidated -= selectedGeometryStoreComponent_ObjectInvalidated;
                    }

                    ServiceProperties.SetValue(StoppingDistanceProperties.SelectedStoreComponent, value);

                    if (value != null)
                    {
                        ((IWrapper)StoredComponent).ObjectInvalidated += selectedGeometryStoreComponent_ObjectInvalidated;
                    }
                }
            }
        }

        /// <summary>
        /// The setter moves the PropertyChanged subscription, so only the current robot's "UseRcs"
        /// property drives UseRcs_PropertyChanged.
        /// </summary>
        private IProperty UseRcsProperty
        {
            get => _useRCSProperty;

            set
            {
                if (UseRcsProperty != null)
                {
                    UseRcsProperty.PropertyChanged -= UseRcs_PropertyChanged;
                }

                _useRCSProperty = value;

                if (_useRCSProperty != null)
                {
                    _useRCSProperty.PropertyChanged += UseRcs_PropertyChanged;
                }
            }
        }

        #endregion Properties/Variables

        #region StopSimulation

        /// <summary>
        /// Both checks run for every position statement that is reached. If the same statement is
        /// both start and end, StartSimulation first sets PrevPositionStatement to it, so the stop
        /// check's "differs from previous" clause fails and no stop happens on the same call.
        /// </summary>
        public virtual void HandleStartStop(IPositionStatement posStatement)
        {
            if (posStatement == null)
            {
                throw new ArgumentNullException(nameof(posStatement));
            }

            if (CheckStartCondition(posStatement))
            {
                StartSimulation(posStatement);
            }

            if (CheckStopCondition(posStatement))
            {
                StopSimulation(posStatement);
            }
        }

        /// <summary>
        /// Checks if all conditions are met to set the state of the KrlStop button in the lock condition
        /// </summary>
        protected virtual bool CanStopPanelBeEnabled()
        {
            // The lock info is rebuilt from scratch on each evaluation, so reasons left over from
            // earlier calls are dropped.
            var lc = LandaliaStopPanelLockCondition.Instance;
            var lockInfo = lc.GetLockInfo();
            lockInfo.Clear();

            bool useRcs = false;
            bool controllerAvailable = false;
            bool toolMonitoringOptionChecked = false;

            // A failure here, for example in the tool monitoring option lookup, is only printed.
            // The flags keep their false values, so the panel stays locked.
            try
            {
                string? controllerPath = GetControllername();
                // The cast assumes that the property value is a bool.
                useRcs = UseRcsProperty != null && (bool)UseRcsProperty.Value;
                controllerAvailable = controllerPath != null;
                if (controllerAvailable)
                {
                    toolMonitoringOptionChecked = _toolMonitoringService.EvaluateOption(controllerPath);
                }
            }
            catch (Exception ex)
            {
                PrintLine(ex.Message, false, false, MessageBoxImage.Exclamation);
            }

            // start disable logic
            if (!useRcs)
            {
                PrintLine(Resources.StopPanelDisabledUseRCS, true, false, MessageBoxImage.Exclamation);
                lockInfo.Add(Resources.StopPanelDisabledUseRCS, true);
            }

            if (!controllerAvailable)
            {
                PrintLine(Resources.StopPanelDisabledControllerAvailable, true, false, MessageBoxImage.Exclamation);
                lockInfo.Add(Resources.StopPanelDisabledControllerAvailable, true);
            }

            // Checked only when a controller exists, so a missing controller produces one lock
            // reason rather than two.
            if (controllerAvailable && !toolMonitoringOptionChecked)
            {
                PrintLine(Resources.StopPanelDisabledSafetyOption, true, false, MessageBoxImage.Exclamation);
                lockInfo.Add(Resources.StopPanelDisabledSafetyOption, true);
            }

            // Notifies listeners that the lock reasons changed, so that dependent commands
            // re-query their state.
            lc.RaiseRequerySuggested();

            return useRcs && controllerAvailable && toolMonitoringOptionChecked;
        }

        /// <summary>
        /// checks if start statement is current statement
        /// </summary>
        protected virtual bool CheckStartCondition(IPositionStatement posStatement)
        {
            if (posStatement == null)
            {
                throw new ArgumentNullException(nameof(posStatement));
            }
            // Start fires only when nothing has fired yet in this run and either no start is
            // chosen or this is the chosen start. For example, with Prev null and Start null any
            // statement gives true; once Prev is set the result is false until a reset.
            return (PrevPositionStatement == null) && ((StartPositionStatement == null) || (posStatement == StartPositionStatement));
        }

        protected virtual bool CheckStopCondition(IPositionStatement posStatement)
        {
            if (posStatement == null)
            {
                throw new ArgumentNullException(nameof(posStatement));
            }

            // Before a start has fired, the statement is compared with the end directly. With no
            // end chosen the result is false, because posStatement is non-null.
            if (PrevPositionStatement == null)
            {
                return posStatement == EndPositionStatement;
            }
            else
            {
                // After a start has fired, an end must be chosen and reached, and it must differ
                // from the statement that set PrevPositionStatement.
                return (EndPositionStatement != null) && (posStatement == EndPositionStatement) && (posStatement != PrevPositionStatement);
            }
        }

        protected void CreateNewComponent()
        {
            // Finds the helper component by its configured name or creates it, then writes the
            // configured category into its "Category" property. FillComponentList skips that
            // category, so the helper appears only once in the list.
            var myNewComponent = Application.World.FindComponent(ServiceProperties.GetValue(StoppingDistanceProperties.NewComponentName, "")) ?? Application.World.CreateComponent(ServiceProperties.GetValue(StoppingDistanceProperties.NewComponentName, ""));

            if (myNewComponent != null)
            {
                var categoryProperty = myNewComponent.Properties.Where(x => x.Name.Equals("Category"))?.FirstOrDefault();
                if (categoryProperty != null)
                {
                    categoryProperty.Value = ServiceProperties.GetValue(StoppingDistanceProperties.NewComponentCategory, "");
                }
            }
        }

        /// <summary>
        /// fills the listBox with all available components in the VC3D scene, considering category Property
        /// </summary>
        protected void FillComponentList()
        {
            var components = new System.Collections.ObjectModel.ObservableCollection<string>();
            CreateNewComponent();
            // The helper component's name always goes first, so index 0, selected below, refers to
            // it.
            components.Add(ServiceProperties.GetValue(StoppingDistanceProperties.NewComponentName, ""));
            foreach (var component in Application.World.Components)
            {
                // Components without a "Category" property are left out, and so are safety
                // configuration components and those in the helper component's category.
                var categoryProperty = component.Properties.Where(x => x.Name.Equals("Category"))?.FirstOrDefault();
                if (categoryProperty != null && !categoryProperty.Value.Equals("Safety Configuration") && !categoryProperty.Value.Equals(ServiceProperties.GetValue(StoppingDistanceProperties.NewComponentCategory, "")))
                {
                    components.Add(component.Name);
                }
            }
            ServiceProperties.SetValue(StoppingDistanceProperties.ComponentsList, components);
            ServiceProperties.SetValue(StoppingDistanceProperties.SweepComponentsSelectedIndex, 0);

            // Re-resolves the store component from the selected name after the list has been
            // rebuilt.
            UpdateStoreComponent(null, null);
        }

        /// <summary>
        /// Fills the materials combobox with valueObjects
        /// </summary>
        protected void FillMaterialList()
        {
            // Only system materials without textures are offered.
            var materials = Application.Materials.Where(m => m.IsSystem && !m.HasTexture).ToList();
            var materialList = new ObservableCollectionProxy();

            // The list is built only when it is empty, so later loads keep the existing entries
            // and their indexes.
            if (ServiceProperties.GetValue(StoppingDistanceProperties.MaterialList, new ObservableCollectionProxy()).Count == 0)
            {
                foreach (var material in materials)
                {
                    materialList.Add(new PropertyAllowedValueModel { Key = material.Name, Value = material, Tooltip = material.Name });
                }
                ServiceProperties.SetValue(StoppingDistanceProperties.MaterialList, materialList);
            }

            // GetMaterialIndexByName gives 0 when "transp_yellow" is not in the list, so both
            // indexes then fall back to the first material.
            ServiceProperties.SetValue(StoppingDistanceProperties.SphereMaterialIndex, GetMaterialIndexByName("transp_yellow"));
            ServiceProperties.SetValue(StoppingDistanceProperties.SweptGeometryMaterialIndex, GetMaterialIndexByName("transp_yellow"));
        }

        /// <summary>
        /// Fills the sphereList with data
        /// </summary>
        protected virtual void FillToolList()
        {
            try
            {
                // The controller path is null when no robot is bound. A null result from the
                // service leaves the tool data unchanged.
                var toolData = _toolMonitoringService?.GetToolDtos(GetControllername())?.ToList();
                if (toolData == null)
                {
                    return;
                }

                ServiceProperties.SetValue(StoppingDistanceProperties.ToolData, toolData);
                // Spheres are recomputed for the currently selected tool from the new tool data.
                FillSphereList();
            }
            catch (Exception e)
            {
                PrintLine("Caught FillToolList exception: " + e.Message, true, false, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Gets the controller path for controller of the selected component
        /// </summary>
        /// <returns>The controller path for the controller of the selected component.
        /// Return null if no controller is assigned to the selected component.</returns>
        protected virtual string GetControllername()
        {
            // Null means there is no robot or no controller, and callers treat that as "controller
            // not available".
            if (_selectedRrsRobotComponent == null)
            {
                return null;
            }

            if (_selectedRrsRobotComponent.GetRobot() != null)
            {
                var controller = _atomsResolver?.GetDomainObject<IKinematicMachine>(_selectedRrsRobotComponent)?.Controller;

                return controller != null ? DeviceControllerTracker?.GetControllerPath(controller) : null;
            }

            return null;
        }

        protected void HandleAppWorldEventHandlers(EventHandlerStatus newStatus)
        {
            // Values other than the two named members, which are possible through casts, throw.
            switch (newStatus)
            {
                case EventHandlerStatus.Remove:
                    RemoveEventHandlers();
                    break;

                case EventHandlerStatus.Subscribe:
                    SubscribeEventHandlers();
                    break;

                default:
                    throw new NotSupportedException(newStatus + " was not expected in enum EventHandlerStatus");
            }
        }

        protected void InitPropertiesAndFields()
        {
            // Going through the property setters also resets StartPointName and EndPointName to
            // "None", and Executor = null removes the handlers from any previous executor.
            StartPositionStatement = null;
            EndPositionStatement = null;
            _selectedSweptGeometryNodes = new List<NodeListEntry>();
            _stopMotionSimulator = null;
            _selectedRrsRobotComponent = null;
            Executor = null;

            _sweptVolumeInterface = null;
            PrevPositionStatement = null;

            // -2 marks "not chosen", which keeps it distinct from the -1 that IndexOf returns for
            // a statement it cannot find.
            _startPointIndex = -2;
            _endPointIndex = -2;

            _sweptVolumeInterfaceStarted = false;
            _stopMotionStarted = false;

            // Unsubscribing before subscribing keeps a single handler even when this method runs
            // again.
            ServiceProperties.GetProperty(StoppingDistanceProperties.SelectedItemComponentName).PropertyChanged -= UpdateStoreComponent;
            ServiceProperties.GetProperty(StoppingDistanceProperties.SelectedItemComponentName).PropertyChanged += UpdateStoreComponent;

            ServiceProperties.GetProperty(StoppingDistanceProperties.SamplingRate).PropertyChanged -= UpdateCyclesToSkip;
            ServiceProperties.GetProperty(StoppingDistanceProperties.SamplingRate).PropertyChanged += UpdateCyclesToSkip;
            // Computes CyclesToSkip once from the current sampling rate, because the handler
            // otherwise runs only on later changes.
            UpdateCyclesToSkip(null, null);

            ServiceProperties.GetProperty(StoppingDistanceProperties.SelectedTool).PropertyChanged -= UpdateSpheres;
            ServiceProperties.GetProperty(StoppingDistanceProperties.SelectedTool).PropertyChanged += UpdateSpheres;
        }

        /// <summary>
        /// Restores the panel defaults. The whisker distances 0, 150 and 300 are also the fallbacks
        /// StartStopSimulationIfCollectData uses when it reads them.
        /// </summary>
        protected void InitToDefault()
        {
            FillComponentList();
            StartPositionStatement = null;
            _startPointIndex = -2;
            EndPositionStatement = null;
            _endPointIndex = -2;

            ServiceProperties.SetValue(StoppingDistanceProperties.SamplingRate, StoppingDistanceProperties.SamplingRateDefault);
            ServiceProperties.SetValue(StoppingDistanceProperties.SweptVolumeIsVisible, true);
            ServiceProperties.SetValue(StoppingDistanceProperties.DeviationPathIsVisible, true);
            ServiceProperties.SetValue(StoppingDistanceProperties.StopSphereIsVisible, true);
            ServiceProperties.SetValue(StoppingDistanceProperties.StopType, DriveRampStop);
            ServiceProperties.SetValue(StoppingDistanceProperties.SphereMaterialIndex, GetMaterialIndexByName("transp_yellow"));
            ServiceProperties.SetValue(StoppingDistanceProperties.SweptGeometryMaterialIndex, GetMaterialIndexByName("transp_yellow"));
            ServiceProperties.SetValue(StoppingDistanceProperties.IsStoreGeometries, false);
            ServiceProperties.SetValue(StoppingDistanceProperties.WhiskerGreenDistance, 0);
            ServiceProperties.SetValue(StoppingDistanceProperties.WhiskerYellowDistance, 150);
            ServiceProperties.SetValue(StoppingDistanceProperties.WhiskerRedDistance, 300);

            ClearPropertyList();
        }

        /// <summary>
        /// Function to set the controller of the consoles visualizer panel
        /// </summary>
        protected virtual void SetPanelVisualizerController(ISimComponent selectedComponent)
        {
            // Proceeds only for a newly selected robot whose controller has "UseRcs" set. It then
            // binds the simulator and, when collection is already active, re-applies the current
            // cycle skip.
            if (SetPanelVisualizerControllerPreChecks(selectedComponent, out IRrsRobotController rrsComponent))
            {
                SetStopVisualizer(rrsComponent);

                if (_stopMotionSimulator != null)
                {
                    if (_stopMotionSimulator.CollectToolPositionStopMotionData
                        || _stopMotionSimulator.CollectRobotStopMotionData)
                    {
                        _stopMotionSimulator.InterpolationCyclesToSkip = ServiceProperties.GetValue(StoppingDistanceProperties.CyclesToSkip, 1);
                    }
                }
            }
        }

        protected virtual bool SetPanelVisualizerControllerPreChecks(ISimComponent selectedComponent, out IRrsRobotController rrsComponent)
        {
            // Selecting the bound component again yields null here, so the remaining checks return
            // false without querying the controller.
            rrsComponent = selectedComponent == _selectedRrsRobotComponent ? null : GetRobotRrsRobotController(selectedComponent);

            // A robot without a controller is still recorded as the selection, so the next
            // selection of the same component also short-circuits.
            if (selectedComponent?.GetRobot() != null)
            {
                if (selectedComponent?.GetRobot().Executor?.RrsRobotController == null)
                {
                    _selectedRrsRobotComponent = selectedComponent;
                }
            }

            // The cast assumes that "UseRcs" holds a bool.
            if (rrsComponent == null || !(bool)rrsComponent.GetProperty("UseRcs").Value)
            {
                return false;
            }

            _selectedRrsRobotComponent = selectedComponent;
            // Tool data is fetched only after _selectedRrsRobotComponent points at the new robot,
            // because GetControllername reads that field.
            FillToolList();
            return true;
        }

        protected virtual void SetStopVisualizer(IRrsRobotController rrsRobot)
        {
            if (rrsRobot == null)
            {
                throw new ArgumentNullException(nameof(rrsRobot));
            }

            // Both lookups throw ArgumentException rather than continuing with a null robot
            // instance or simulator. The second message covers a simulator that is null or
            // invalid.
            var rrsInstance = rrsRobot.GetRrsRobotInstance() ?? throw new ArgumentException("RrsRobotInstance must not be null", nameof(rrsRobot));
            _stopMotionSimulator = rrsInstance.GetStopMotionSimulator()?.ValidOrDefault() ?? throw new ArgumentException("StopMotionSimulator must not be null or invalid", nameof(rrsRobot));
            StopVisualization.RrsStopSimulator = _stopMotionSimulator;
        }

        /// <summary>
        /// Clearing PrevPositionStatement lets the start condition fire again on the next run.
        /// Geometries are kept only when storing is on, and the lock is re-evaluated because
        /// Simulation_SimulationRun replaced it with the running reason.
        /// </summary>
        protected void Simulation_SimulationReset(object sender, EventArgs e)
        {
            PrevPositionStatement = null;

            if (!ServiceProperties.GetValue(StoppingDistanceProperties.IsStoreGeometries, false))
            {
                ClearGeometries();
            }

            CanStopPanelBeEnabled();

            IoC.Get<IRenderService>()?.RequestRender();
        }

        /// <summary>
        /// starts the stopMotionSimulation
        /// </summary>
        /// <param name="collectData">if data should be collected</param>
        /// <exception cref="ArgumentException"></exception>
        protected virtual void StartStopSimulation(bool collectData)
        {
            IRrsRobotController rrsRobot;
            // When the prechecks fail nothing happens, and _stopMotionStarted keeps its value.
            if (StartStopSimulationPreChecks(out rrsRobot))
            {
                var rrsInstance = rrsRobot.GetRrsRobotInstance() ?? throw new ArgumentException("RrsRobotInstance must not be null", nameof(rrsRobot));

                try
                {
                    // Rebinds the visualizer to the currently selected robot before
                    // _stopMotionSimulator is used.
                    SetPanelVisualizerController(GetSelectedRobotComponent());
                    _programFinished = false;
                    // Starting configures the simulator and the visualization. Stopping only
                    // repositions stored geometry, and only when spheres or paths are visible.
                    if (collectData)
                    {
                        StartStopSimulationIfCollectData(rrsInstance);
                    }
                    else if (ServiceProperties.GetValue(StoppingDistanceProperties.StopSphereIsVisible, false) ||
                        ServiceProperties.GetValue(StoppingDistanceProperties.DeviationPathIsVisible, false))
                    {
                        StartStopSimulationIfNotCollectData();
                    }

                    // Each kind of collection is switched on only when starting and when that kind
                    // is visible; with collectData false both are switched off. For example, a
                    // start with spheres visible and paths hidden turns tool data on, robot data
                    // off, and sets _stopMotionStarted to true.
                    _stopMotionSimulator.CollectToolPositionStopMotionData = collectData && ServiceProperties.GetValue(StoppingDistanceProperties.StopSphereIsVisible, false);
                    _stopMotionSimulator.CollectRobotStopMotionData = collectData && ServiceProperties.GetValue(StoppingDistanceProperties.DeviationPathIsVisible, false);

                    _stopMotionStarted = _stopMotionSimulator.CollectToolPositionStopMotionData || _stopMotionSimulator.CollectRobotStopMotionData;

                    PrintLine("Data collection " + (collectData ? "started" : "stopped"), false, false, MessageBoxImage.Exclamation);
                }
                catch (Exception e)
                {
                    PrintLine("Caught RRS exception: " + e.Message, false, false, MessageBoxImage.Exclamation);
                    // The exception is rethrown after printing, so the caller still sees the
                    // failure.
                    throw;
                }
            }
        }
        /// <summary>
        /// The swept volume needs a robot controller with "UseRcs" set and the swept volume made
        /// visible.
        /// </summary>
        protected virtual bool StartSweptVolumePreChecks()
        {
            var robot = _selectedRrsRobotComponent?.GetRobot();
            return robot?.Executor?.RrsRobotController != null && (bool)robot.Executor.RrsRobotController.GetProperty("UseRcs").Value && ServiceProperties.GetValue(StoppingDistanceProperties.SweptVolumeIsVisible, false);
        }

        /// <summary>
        /// Checks if the sim node could be set into the choosen start or end
        /// </summary>
        /// <returns>Returns true if start or end can be set
        ///          Returns false if start or end can not be set</returns>
        protected virtual bool CheckIfStartOrEndPositionCanBeSet(IPositionStatement selectedStatement, IPositionStatement otherStatement)
        {
            // A blended motion statement is refused outright, whichever other point is set.
            if (selectedStatement is InlineFormMotionStatement blendingStatement &&
                (bool)((IPropertyContainer)blendingStatement).Properties.FirstOrDefault(e => e.Name == Isblendingenabled).Value)
            {
                PrintLine(Resources.BlendingNotSupported, true, true, MessageBoxImage.Hand);
                return false;
            }

            // if no other selected it should be checked if current selecction can be executed on the first lookup.
            if (otherStatement == null)
            {
                return true;
            }

            // When either index is unknown, a warning is printed but the selection is still
            // accepted.
            if (_startPointIndex == -1 || _endPointIndex == -1)
            {
                PrintLine(Resources.StartOrEndNotFound, true, true, MessageBoxImage.Exclamation);
                return true;
            }

            // Within one routine the start index must be below the end index. For example, with
            // the start at 5, a new end at 3 gives 5 >= 3 and is refused, while a new end at 7 is
            // accepted.
            if (_startPointIndex >= _endPointIndex && selectedStatement.Routine.Name == otherStatement.Routine.Name)
            {
                PrintLine(Resources.StartBeforeEnd, true, true, MessageBoxImage.Hand);
                return false;
            }

            // Points in different routines cannot be ordered by index, so a warning is printed and
            // the selection is accepted.
            if (selectedStatement.Routine.Name != otherStatement.Routine.Name)
            {
                PrintLine(Resources.StartOrEndNotFound, true, true, MessageBoxImage.Exclamation);
                return true;
            }

            return true;
        }
        /// <summary>
        /// If safety options changed, check if stop panel lock condition changed
        /// </summary>
        protected void SafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e)
        {
            // Only changes for the bound robot's controller re-evaluate the lock.
            if (e.ControllerId == GetControllername())
            {
                CanStopPanelBeEnabled();
            }
        }

        protected virtual void UpdateCyclesToSkip(object sender, PropertyChangedEventArgs e)
        {
            var samplingRate = ServiceProperties.GetValue(
                StoppingDistanceProperties.SamplingRate, StoppingDistanceProperties.SamplingRateDefault);
            // Integer division by 12: a sampling rate of 36 gives 3 cycles, 24 gives 2, and any
            // rate below 12 gives 0.
            ServiceProperties.SetValue(StoppingDistanceProperties.CyclesToSkip, samplingRate / 12);
        }

        protected virtual void UpdateSpheres(object sender, PropertyChangedEventArgs e)
        {
            FillSphereList();
        }

        protected virtual void UpdateStoreComponent(object sender, PropertyChangedEventArgs e)
        {
            // Looks up the component by the selected name. A name that is not found in the world
            // yields null and so detaches the store component.
            StoredComponent = Application.World.FindComponent(ServiceProperties.GetValue(StoppingDistanceProperties.SelectedItemComponentName, ""));
        }

        /// <summary>
        /// Advances the swept volume one step and schedules itself again 0.1 later on the
        /// simulation. The chain ends when generation stops, or when the program has finished, in
        /// which case OnProgramFinished closes the run.
        /// </summary>
        private void CallNextSweptVolume(double time)
        {
            if (_sweptVolumeInterfaceStarted)
            {
                _sweptVolumeInterface.Next();

                if (!_programFinished)
                {
                    Application.Simulation.ScheduleCallback(.1, default(SimEventSchedulingOrder), CallNextSweptVolume);
                }
                else
                {
                    OnProgramFinished(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Clears the visualTree list if program is not running
        /// </summary>
        private void ClearPropertyList()
        {
            // When the stored value is not a ListProperty the cast gives null and nothing is
            // cleared. Only the first list is emptied.
            var p = ServiceProperties.GetValue(StoppingDistanceProperties.SimNodeProperty, new EditorProperty()) as ListProperty;
            if (p != null && p.PropertyLists.Count > 0)
            {
                p.PropertyLists[0].List.Clear();
            }
        }

        private void CreateStopSimulationResultFeature()
        {
            // Runs only when storing geometries. Any earlier result feature is deleted, and a new
            // one is created under the storage node. StoredComponent is assumed to be set, which
            // StartSimulation checks before collection starts.
            if (ServiceProperties.GetValue(StoppingDistanceProperties.IsStoreGeometries, false))
            {
                _stopGeometryStore = StoredComponent.FindFeature(stopSimulationResultFeatureName) as IGeometryFeature;

                _stopGeometryStore?.Delete();

                var root = GetNodeForStorage(StoredComponent);

                _stopGeometryStore = root.RootFeature.CreateFeature<IGeometryFeature>();
                _stopGeometryStore.Name = stopSimulationResultFeatureName;

                //Because the IGeometryFeature version does not generate the tree changed event, here a similar event is done
                StopSimulationResultFeatureCreated?.Invoke(_stopGeometryStore, new FeatureTreeChangedEventArgs(StoredComponent, root));
            }
        }

        /// <summary>
        /// Ensures that all checked spheres are enabled
        /// </summary>
        private void EnsureStopSimulationToolPositions()
        {
            // Checked spheres are registered with keys numbered from 1 in dictionary order. For
            // example, with A checked, B unchecked and C checked, A gets key 1 and C gets key 2.
            var spheres = ServiceProperties.GetValue(StoppingDistanceProperties.SpheresData, new Dictionary<ISafetyToolSphereDtoWithValueObjects, bool>());
            var key = 1;
            if (spheres.Count > 0)
            {
                foreach (var sphere in spheres)
                {
                    if (sphere.Value)
                    {
                        var s = sphere.Key;
                        // An identity rotation with the sphere centre as translation gives the
                        // tool point pose.
                        var posMat = Matrix.Identity;
                        posMat.SetP(new Vector3(s.CenterX.Value, s.CenterY.Value, s.CenterZ.Value));

                        PrintLine("Added tool " + key, false, false, MessageBoxImage.Exclamation);
                        _stopMotionSimulator.AddToolPointPosition(key++, posMat, s.Radius.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Shared by the regular executor and the silent executor. The handling is moved to the UI
        /// thread with Caliburn.Micro's Execute.OnUIThread.
        /// </summary>
        private void Executor_StatementExecuted(object sender, StatementExecutedEventArgs e)
        {
            var statement = e.Statement;
            if (statement is IPositionStatement posStatement)
            {
                global::Caliburn.Micro.Execute.OnUIThread(() => HandleStartStop(posStatement));
            }
        }

        /// <summary>
        /// Fills the list of available spheres with the tool data.
        /// Only the spheres of the selected tool are used
        /// </summary>
        private void FillSphereList()
        {
            // If no tool matches the selected tool's ToolID, the sphere data becomes empty.
            ISafetyToolDtoWithValueObjects selectedToolDto = null;
            var toolData = ServiceProperties.GetValue(StoppingDistanceProperties.ToolData, new List<ISafetyToolDtoWithValueObjects>());

            if (toolData != null)
            {
                // The default is a placeholder item with ID 0, used when no tool is selected.
                var selectedTool = ServiceProperties.GetValue(StoppingDistanceProperties.SelectedTool, new ToolsComboBoxItem(0, ""));
                if (selectedTool != null)
                {
                    selectedToolDto = toolData.FirstOrDefault(x => x.ToolNumber == selectedTool.ToolID);
                }
            }

            var spheresList = new Dictionary<ISafetyToolSphereDtoWithValueObjects, bool>();
            if (selectedToolDto != null)
            {
                // An inactive tool contributes no spheres. For an active tool, only spheres with
                // monitoring enabled are listed, and all of them start checked.
                if (selectedToolDto.Activation)
                {
                    foreach (var sphere in selectedToolDto.Spheres)
                    {
                        if (sphere.MonitoringEnabled)
                        {
                            spheresList.Add(sphere, true);
                        }
                    }
                }
            }

            ServiceProperties.SetValue(StoppingDistanceProperties.SpheresData, spheresList);
            RefreshSpheresTitle();
        }

        /// <summary>
        /// Compares each material's string form with the name and returns 0 when none matches, so a
        /// missing material falls back to the first entry.
        /// </summary>
        private int GetMaterialIndexByName(string materialName)
        {
            var materialList = ServiceProperties.GetValue(StoppingDistanceProperties.MaterialList, new ObservableCollectionProxy());
            var material = materialList.FirstOrDefault(x => x.Value?.ToString() == materialName);
            return material == null ? 0 : materialList.IndexOf(material);
        }

        private string GetMaterialNameByIndex(int materialIndex)
        {
            var materialList = ServiceProperties.GetValue(StoppingDistanceProperties.MaterialList, new ObservableCollectionProxy());
            // An index at or past the end of the list gives "None", which callers then pass to
            // FindMaterial.
            return materialList.Count > materialIndex ? materialList[materialIndex].Key : "None";
        }

        /// <summary>
        /// Finds or creates the child node "StoppingDistanceGeometries" under the component root,
        /// so stored geometry always lands in one named node.
        /// </summary>
        private ISimNode GetNodeForStorage(ISimComponent componentForStorage)
        {
            string nodeName = "StoppingDistanceGeometries";

            var root = componentForStorage.FindNode(nodeName);
            if (root == null)
            {
                root = componentForStorage.RootNode.AddChild(nodeName);
            }

            return root;
        }

        private IRrsRobotController GetRobotRrsRobotController(ISimComponent component)
        {
            if (component == null)
            {
                return null;
            }

            var robot = component.GetRobot();
            return robot?.Executor?.RrsRobotController;
        }

        /// <summary>
        /// Uses the robot's positioner component when there is one, in place of the robot's own
        /// root node.
        /// </summary>
        private ISimNode GetRootNodeOfKinematic()
        {
            return (_selectedRrsRobotComponent.GetRobotPositioner() ?? _selectedRrsRobotComponent).RootNode;
        }
        
        /// <summary>
        /// With fewer than two components in the world, the first one is taken regardless of
        /// selection; otherwise the first selected component is used. If that has no robot, the
        /// teach context's active robot is used when present. A null world makes the comparison
        /// false, so the selection path is taken.
        /// </summary>
        private ISimComponent GetSelectedRobotComponent()
        {
            var allComponents = Application?.World?.Components;
            ISimComponent selectedRobotComponent = allComponents?.Count < 2
                ? allComponents.FirstOrDefault()
                : _selectionManager.GetAllSelected().OfType<ISimComponent>().FirstOrDefault();

            if (selectedRobotComponent?.GetRobot() == null)
            {
                if (_teachContext.ActiveRobot != null)
                {
                    selectedRobotComponent = _teachContext.ActiveRobot.Component;
                }
            }
            return selectedRobotComponent;
        }

        /// <summary>
        /// Reads the available stop types as a pair, where a value of 0 or more means that type is
        /// available. isStop0 chooses the first value, otherwise the second. Failures and a missing
        /// simulator return false, printing only when withMessage is set.
        /// </summary>
        private bool IsStopType(bool withMessage, bool isStop0)
        {
            int stop0, stop1;
            if (_stopMotionSimulator != null)
            {
                try
                {
                    (stop0, stop1) = _stopMotionSimulator.GetAvailableStopTypes();
                    return (isStop0 ? stop0 : stop1) >= 0;
                }
                catch (Exception ex)
                {
                    if (withMessage)
                    {
                        PrintLine(Resources.NoMadaAvailable + ex.Message, true, true, MessageBoxImage.Hand);
                    }
                    return false;
                }
            }
            else
            {
                if (withMessage)
                {
                    PrintLine(Resources.NoRobotSelected, true, true, MessageBoxImage.Hand);
                }
                return false;
            }
        }

        // This is here to help isolate any future changes. e,g, use or remove messageService and logger.
        protected virtual void PrintLine(string msg, bool printMessageService = false, bool showMessageBox = false, MessageBoxImage messageBoxImage = MessageBoxImage.Exclamation)
        {
            // Always logs at debug level. The message service and the message box are used only
            // when requested.
            if (printMessageService)
            {
                _messageService.AppendMessage(string.Format(Resources.LandaliaStoppingService2, msg), MessageLevel.Warning, true);
            }

            if (showMessageBox)
            {
                VcMessageBox.Show(msg: msg, 
                                  titel: Resources.LandaliaStopPanelWarningTitle,
                                  vcMBButtons: MessageBoxButton.OK,
                                  vcMBIcon: messageBoxImage,
                                  isNeverAsk: false,
                                  obj: null);
            }

            logger.Debug(string.Format(Resources.LandaliaStoppingService2 + "\r\n", msg));
        }

        /// <summary>
        /// The store component has become invalid, so it is dropped, which also removes this
        /// subscription through the setter.
        /// </summary>
        private void selectedGeometryStoreComponent_ObjectInvalidated(object sender, EventArgs e)
        {
            StoredComponent = null;
        }

        /// <summary>
        /// Binds the first enabled executor and the "UseRcs" property of a newly selected robot. A
        /// robot with no enabled executor throws.
        /// </summary>
        private void SetPanelRobotData(ISimComponent selectedComponent)
        {
            if (SetPanelRobotDataPreChecks(selectedComponent, out IRobot robot))
            {
                Executor = selectedComponent.Behaviors.OfType<IExecutor>().FirstOrDefault(e => e.IsEnabled) ?? throw new AggregateException(Resources.NoExecutorAvailabe);
                ServiceProperties.SetValue(StoppingDistanceProperties.DisplayName, robot.Name + " : " + Resources.LandaliaStopService);

                UseRcsProperty = robot.Executor.RrsRobotController.GetProperty("UseRcs");
            }
        }

        private bool SetPanelRobotDataPreChecks(ISimComponent selectedComponent, out IRobot robot)
        {
            robot = null;
            // Selecting the bound component again, selecting nothing, or selecting a robot without
            // a controller resets the display name to the plain service title.
            if (selectedComponent != null && selectedComponent != _selectedRrsRobotComponent)
            {
                robot = selectedComponent.GetRobot();

                if (robot != null)
                {
                    if (robot?.Executor?.RrsRobotController != null)
                    {
                        return true;
                    }
                }
            }
            ServiceProperties.SetValue(StoppingDistanceProperties.DisplayName, Resources.LandaliaStopService);
            return false;
        }

        /// <summary>
        /// Replaces all lock reasons with a single "simulation running" entry.
        /// Simulation_SimulationReset recomputes them afterwards.
        /// </summary>
        private void Simulation_SimulationRun(object sender, EventArgs e)
        {
            var lc = LandaliaStopPanelLockCondition.Instance;
            var lockInfo = lc.GetLockInfo();
            lockInfo.Clear();

            lockInfo.Add(Resources.StopPanelDisabledSimulationRunning, true);

            lc.RaiseRequerySuggested();
        }

        private void StartSimulation(IPositionStatement posStatement)
        {
            PrintLine("start statement executed " + ServiceProperties.GetValue(StoppingDistanceProperties.StartPointName, "None"), false, false, MessageBoxImage.Exclamation);
            // Set before the store check, so even an aborted start blocks further starts until the
            // simulation is reset.
            PrevPositionStatement = posStatement;

            if (ServiceProperties.GetValue(StoppingDistanceProperties.IsStoreGeometries, false) && StoredComponent == null)
            {
                PrintLine(Resources.StartSimuWithStoredCompNullMsg, true);
                return;
            }

            // Old results are cleared first; stop data collection then starts before swept volume
            // generation.
            ClearGeometries();
            StartStopSimulation(true);
            StartSweptVolume(true);
        }

        /// <summary>
        /// starts the stopMotionSimulation if data collection started
        /// </summary>
        private void StartStopSimulationIfCollectData(IRrsRobotInstance rrsInstance)
        {
            // Sets the visualization root and creates the result feature before the simulator is
            // configured. The robot instance is then told to use accurate stop simulation.
            StopVisualization.RobotRootNode = GetRootNodeOfKinematic();

            CreateStopSimulationResultFeature();

            EnsureStopSimulationToolPositions();

            _stopMotionSimulator.StopType = ServiceProperties.GetValue(StoppingDistanceProperties.StopType, RampStop);
            PrintLine($"{nameof(StoppingDistanceProperties.StopType)} : {ServiceProperties.GetValue(StoppingDistanceProperties.StopType, RampStop)}", false, false, MessageBoxImage.Exclamation);

            _stopMotionSimulator.InterpolationCyclesToSkip = ServiceProperties.GetValue(StoppingDistanceProperties.CyclesToSkip, 1);
            PrintLine($"{nameof(_stopMotionSimulator.InterpolationCyclesToSkip)} : {ServiceProperties.GetValue(StoppingDistanceProperties.CyclesToSkip, 1)}", false, false, MessageBoxImage.Exclamation);

            var stopAccuracy = "ACCURATE";
            // Passed to the robot instance as a literal key and value.
            rrsInstance.ModifyRcsData(1, "SIMULATE_STOP0_ACCURACY", stopAccuracy);

            PrintLine($"SIMULATE_STOP0_ACCURACY : " + stopAccuracy, false, false, MessageBoxImage.Exclamation);

            bool visualizeSpheres = ServiceProperties.GetValue(StoppingDistanceProperties.StopSphereIsVisible, false);
            StopVisualization.VisualizeSpheres = visualizeSpheres;

            if (visualizeSpheres)
            {
                StopVisualization.SphereMaterial = Application.FindMaterial(GetMaterialNameByIndex(ServiceProperties.GetValue(StoppingDistanceProperties.SphereMaterialIndex, 0)));
            }

            // Paths are drawn only for DriveRampStop. With RampStop or any other value they stay
            // off even when paths are visible.
            bool visualizePaths = ServiceProperties.GetValue(StoppingDistanceProperties.DeviationPathIsVisible, false) && ServiceProperties.GetValue(StoppingDistanceProperties.StopType, RampStop) == DriveRampStop;
            StopVisualization.VisualizePaths = visualizePaths;

            if (visualizePaths)
            {
                // Thresholds for path colouring. With the defaults 0, 150 and 300, the materials
                // start at 0 (green), 75 (light yellow), 150 (yellow), 225 (light red) and 300
                // (red).
                var walalGreen = ServiceProperties.GetValue(StoppingDistanceProperties.WhiskerGreenDistance, 0);
                var walalYellow = ServiceProperties.GetValue(StoppingDistanceProperties.WhiskerYellowDistance, 150);
                var walalRed = ServiceProperties.GetValue(StoppingDistanceProperties.WhiskerRedDistance, 300);

                StopVisualization.ClearPathMaterials();
                StopVisualization.AddPathMaterial(walalGreen, Application.FindMaterial("green_matte"));
                StopVisualization.AddPathMaterial((walalGreen + walalYellow) / 2d, Application.FindMaterial("light_yellow_matte"));
                StopVisualization.AddPathMaterial(walalYellow, Application.FindMaterial("yellow_matte"));
                StopVisualization.AddPathMaterial((walalYellow + walalRed) / 2d, Application.FindMaterial("light_red_matte"));
                StopVisualization.AddPathMaterial(walalRed, Application.FindMaterial("red_matte"));
            }
        }

        private void StartStopSimulationIfNotCollectData()
        {
            // When storing, the stored geometry is moved by the inverse of the store component's
            // world transform times the robot component's world transform. That transform maps the
            // robot's frame into the store component's frame.
            if (ServiceProperties.GetValue(StoppingDistanceProperties.IsStoreGeometries, false) && StopVisualization != null && StoredComponent != null)
            {
                var storedTrafo = StoredComponent.TransformationInWorld;
                var robotTrafo = GetRootNodeOfKinematic().Component.TransformationInWorld;
                var trafo = storedTrafo.Inverse() * robotTrafo;
                StopVisualization.MoveGeometry(_stopGeometryStore, trafo);
                // When the swept volume runs, StartSweptVolumeIfNotCollectData rebuilds the
                // component after storing, so this rebuild is needed only otherwise.
                if (!StartSweptVolumePreChecks())
                {
                    StoredComponent.Rebuild();
                }
            }
        }

        /// <summary>
        /// Also binds a stop simulator lazily when none is bound or ValidOrDefault rejects the
        /// bound one.
        /// </summary>
        private bool StartStopSimulationPreChecks(out IRrsRobotController rrsRobot)
        {
            rrsRobot = null;
            var robot = _selectedRrsRobotComponent?.GetRobot();
            if (robot != null)
            {
                rrsRobot = robot.Executor?.ValidOrDefault()?.RrsRobotController?.ValidOrDefault();
                if (rrsRobot != null && (bool)rrsRobot.GetProperty("UseRcs").Value)
                {
                    if (_stopMotionSimulator?.ValidOrDefault() == null)
                    {
                        SetStopVisualizer(rrsRobot);
                    }
                    return true;
                }
            }
            return false;
        }

        private void StopSimulation(IPositionStatement prevPositionStatement)
        {
            PrintLine("end statement executed " + ServiceProperties.GetValue(StoppingDistanceProperties.EndPointName, "None"), false, false, MessageBoxImage.Exclamation);
            // A stop that arrives before the chosen start was reached is reported and otherwise
            // ignored.
            if (PrevPositionStatement == null && StartPositionStatement != null)
            {
                PrintLine(Resources.ExecutorNotFinished + " " + Resources.CheckConfiguiration, true);
                return;
            }

            // Null at program end or deactivation, which reopens the start condition. Otherwise it
            // is the end statement, which blocks starts until a reset.
            PrevPositionStatement = prevPositionStatement;

            // With storing on but no store component, the start was aborted too, so there is
            // nothing to stop.
            if (StoredComponent == null && ServiceProperties.GetValue(StoppingDistanceProperties.IsStoreGeometries, false))
            {
                return;
            }

            StartStopSimulation(false);
            StartSweptVolume(false);
        }

        /// <summary>
        /// Allows one silent run at a time. It executes from the chosen start to the chosen end and
        /// is torn down in SilentExecutor_OnFinished.
        /// </summary>
        public void Execute()
        {
            if (silentExecutor != null)
            {
                return;
            }

            silentExecutor = new SilentExecutor(motionSimulation, _messageService);
            SetupSilentExecutor(silentExecutor);
        }

        protected void ListenToToolDataChangedEvents(bool isActive)
        {
            // Always unsubscribes all handlers first, so repeated calls never add duplicates.
            // Every tool or sphere change refreshes the tool list.
            if (_sphereMonitoringService != null && _toolMonitoringService != null)
            {
                _sphereMonitoringService.SphereMonitoringChanged -= ToolDataChanged;
                _sphereMonitoringService.SphereAdded -= ToolDataChanged;
                _sphereMonitoringService.SphereCenterPositionChanged -= ToolDataChanged;
                _sphereMonitoringService.SphereDeleted -= ToolDataChanged;
                _sphereMonitoringService.SphereRadiusChanged -= ToolDataChanged;
                _toolMonitoringService.ToolActivationChanged -= ToolDataChanged;
                _toolMonitoringService.ToolAdded -= ToolDataChanged;
                _toolMonitoringService.ToolDeleted -= ToolDataChanged;
                _toolMonitoringService.ToolNameChanged -= ToolDataChanged;
                _toolMonitoringService.ToolTcpChanged -= ToolDataChanged;

                if (isActive)
                {
                    _sphereMonitoringService.SphereMonitoringChanged += ToolDataChanged;
                    _sphereMonitoringService.SphereAdded += ToolDataChanged;
                    _sphereMonitoringService.SphereCenterPositionChanged += ToolDataChanged;
                    _sphereMonitoringService.SphereDeleted += ToolDataChanged;
                    _sphereMonitoringService.SphereRadiusChanged += ToolDataChanged;
                    _toolMonitoringService.ToolActivationChanged += ToolDataChanged;
                    _toolMonitoringService.ToolAdded += ToolDataChanged;
                    _toolMonitoringService.ToolDeleted += ToolDataChanged;
                    _toolMonitoringService.ToolNameChanged += ToolDataChanged;
                    _toolMonitoringService.ToolTcpChanged += ToolDataChanged;
                }
            }
        }

        /// <summary>
        /// Unhooks and disposes the silent executor, switches off and disposes the selected robot's
        /// stop motion simulator, and clears PrevPositionStatement for the next run.
        /// </summary>
        protected void SilentExecutorReset()
        {
            if (silentExecutor != null)
            {
                silentExecutor.PositionStatementReached -= Executor_StatementExecuted;
                silentExecutor.OnFinished -= SilentExecutor_OnFinished;
                silentExecutor.OnSweptVolume -= SilentExecutor_OnOnSweptVolume;
                silentExecutor.Dispose();
                silentExecutor = null;
            }

            var stopMotionSimulator = GetSelectedRobotComponent()?.GetRobot()?.Executor?.RrsRobotController?.GetRrsRobotInstance()?.GetStopMotionSimulator();

            if (stopMotionSimulator != null)
            {
                stopMotionSimulator.CollectRobotStopMotionData = false;
                stopMotionSimulator.CollectToolPositionStopMotionData = false;
                stopMotionSimulator.Dispose();
            }

            PrevPositionStatement = null;
        }

        /// <summary>
        /// Starts the sweptvolume generation
        /// </summary>
        /// <param name="collectData">if data should be collected</param>
        protected virtual void StartSweptVolume(bool collectData)
        {
            // Finds the "SweptVolume" layout item or creates it. Nothing happens when the
            // prechecks fail.
            if (StartSweptVolumePreChecks())
            {
                _sweptVolumeInterface = Application?.World?.FindLayoutItem("SweptVolume") as ISweptVolume;
                _sweptVolumeInterface = _sweptVolumeInterface ?? Application?.World?.CreateLayoutItem<ISweptVolume>("SweptVolume");

                if (collectData)
                {
                    StartSweptVolumeIfCollectData();
                }
                else
                {
                    StartSweptVolumeIfNotCollectData();
                }
            }
        }

        protected virtual void StartSweptVolumeIfCollectData()
        {
            // The value is read dynamically, and each item is cast to ISimNode during iteration.
            dynamic nodeList = ServiceProperties.GetProperty(StoppingDistanceProperties.SimNodePropertyValue).Value;

            if (_selectedSweptGeometryNodes != null)
            {
                _selectedSweptGeometryNodes.Clear();
            }

            foreach (ISimNode node in nodeList)
            {
                // Nodes are wrapped with the default scope and type.
                var nodeListEntry = new NodeListEntry(node, default(NodeEntryScope), default(NodeEntryType));
                _selectedSweptGeometryNodes?.Add(nodeListEntry);
            }

            _sweptVolumeInterface.SetNodeList(_selectedSweptGeometryNodes);

            _sweptVolumeInterface.Method = SweptVolumeMethod.Method2;
            _sweptVolumeInterface.DecompositionQuality = 1;

            _sweptVolumeInterface.Material = Application.FindMaterial(GetMaterialNameByIndex(ServiceProperties.GetValue(StoppingDistanceProperties.SweptGeometryMaterialIndex, 0)));
            _sweptVolumeInterfaceStarted = true;

            var option = ServiceProperties.GetValue(StoppingDistanceProperties.IsStoreGeometries, false);
            // With storing on, the geometry goes into the storage node of the store component;
            // otherwise it goes under the kinematic root.
            _sweptVolumeInterface.TargetNode = option ? GetNodeForStorage(StoredComponent) : GetRootNodeOfKinematic();
            _sweptVolumeInterface.Begin();

            // Starts the periodic CallNextSweptVolume chain after Begin.
            Application.Simulation.ScheduleCallback(.1, default(SimEventSchedulingOrder), CallNextSweptVolume);
        }

        protected virtual void StartSweptVolumeIfNotCollectData()
        {
            if (_sweptVolumeInterfaceStarted)
            {
                // Ends generation, and when storing it stores the result and rebuilds the
                // component. Clearing the flag below also ends the CallNextSweptVolume chain.
                _sweptVolumeInterface.End();

                if (ServiceProperties.GetValue(StoppingDistanceProperties.IsStoreGeometries, false))
                {
                    _sweptVolumeInterface.Store();
                    StoredComponent.Rebuild();
                }

                _sweptVolumeInterfaceStarted = false;
            }
        }

        protected void StatementSelectionHandler_Selected(object sender, ItemsSelectedEventArgs e)
        {
            // Only the first position statement among the selected items is used, and its index is
            // taken within its own routine.
            var selectedStatement = e.Items.Where(selectedStatement => selectedStatement is IPositionStatement).FirstOrDefault() as IPositionStatement;
            var statementList = selectedStatement?.Routine?.Statements;
            if (selectedStatement == null || statementList == null || statementList.Count == 0)
            {
                PrintLine(Resources.StatementListNullMsg, true);
                return;
            }

            // The start button takes precedence over the end button. Each button flag is cleared
            // after one selection, whether it was accepted or not.
            if (ServiceProperties.GetValue(StoppingDistanceProperties.IsStartBtnClicked, false))
            {
                var oldStartIndex = _startPointIndex;

                // The new index is stored before the check, because
                // CheckIfStartOrEndPositionCanBeSet compares the fields. The old index is restored
                // when the selection is refused.
                _startPointIndex = statementList.IndexOf(selectedStatement);

                if (CheckIfStartOrEndPositionCanBeSet(selectedStatement, EndPositionStatement))
                {
                    StartPositionStatement = selectedStatement;
                }
                else
                {
                   _startPointIndex = oldStartIndex;
                }

                ServiceProperties.SetValue(StoppingDistanceProperties.IsStartBtnClicked, false);
                return;
            }

            if (ServiceProperties.GetValue(StoppingDistanceProperties.IsEndBtnClicked, false))
            {
                var oldEndIndex = _endPointIndex;

                _endPointIndex = statementList.IndexOf(selectedStatement);

                if (CheckIfStartOrEndPositionCanBeSet(selectedStatement, StartPositionStatement))
                {
                    EndPositionStatement = selectedStatement;
                }
                else 
                {                   
                    _endPointIndex = oldEndIndex;
                }

                ServiceProperties.SetValue(StoppingDistanceProperties.IsEndBtnClicked, false);
            }
        }

        /// <summary>
        /// Walks nested scope statements, so removing a block that contains the start or end clears
        /// them as well.
        /// </summary>
        private void CheckDeletePositionStatementsFromCollection(ICollection<IStatement> statement)
        {
            foreach (var stmt in statement)
            {
                CheckDeleteStatementsFromStatement(stmt);
            }
        }

        private void CheckDeleteStatements(IStatement statement)
        {
            // Reference comparison. The setter also resets the shown name to "None".
            if (StartPositionStatement == statement)
            {
                StartPositionStatement = null;
            }

            if (EndPositionStatement == statement)
            {
                EndPositionStatement = null;
            }
        }

        private void CheckDeleteStatementsFromStatement(IStatement statement)
        {
            if (statement is IPositionStatement)
            {
                CheckDeleteStatements(statement);
                return;
            }

            if (statement is ICustomScopeStatement stmt)
            {
                CheckDeletePositionStatementsFromCollection(stmt.Statements);
            }
        }

        private void Observer_OnStatementRemoving(object sender, StatementRemovingEventArgs e)
        {
            var stmt = e.Statement;
            CheckDeleteStatementsFromStatement(stmt);
        }

        /// <summary>
        /// Only records the flag; the scheduled swept volume callback acts on it.
        /// </summary>
        private void OnExecutorProgramFinished(object sender, EventArgs e)
        {
            _programFinished = true;
        }

        private void OnProgramFinished(object sender, EventArgs e)
        {
            // With no end chosen, the run is closed here.
            if (ServiceProperties.GetValue(StoppingDistanceProperties.EndPointName, "None").Equals("None"))
            {
                StopSimulation(null);
            }
            // A run that is still active at program end means the end point was never reached, so
            // it is reported and closed.
            if (_stopMotionStarted || _sweptVolumeInterfaceStarted)
            {
                PrintLine(Resources.ExecutorFinished + " " + Resources.CheckConfiguiration, true);
                StopSimulation(null);
            }
            // A null PrevPositionStatement with both points set means either the start never fired
            // or the run was closed just above; both cases are reported as not finished.
            if (StartPositionStatement != null && EndPositionStatement != null && PrevPositionStatement == null)
            {
                PrintLine(Resources.ExecutorNotFinished + " " + Resources.CheckConfiguiration, true);
            }
        }


        private void RemoveEventHandlers()
        {
            // Mirrors SubscribeEventHandlers.
            if (Application != null)
            {
                Application.World.ComponentAdded -= World_ComponentAdded;
                Application.World.ComponentRemoving -= World_ComponentRemoving;
                Application.Simulation.SimulationReset -= Simulation_SimulationReset;
                Application.Simulation.SimulationRun -= Simulation_SimulationRun;
            }

            if (_selectionManager != null)
            {
                _selectionManager.StatementSelectionHandler.Selected -= StatementSelectionHandler_Selected;
                _selectionManager.SelectionChanged -= SelectionManager_SelectionChanged;
            }

            if (Executor != null)
            {
                Executor.StatementExecuted -= Executor_StatementExecuted;
            }

            if (StoredComponent != null)
            {
                ((IWrapper)StoredComponent).ObjectInvalidated -= selectedGeometryStoreComponent_ObjectInvalidated;
            }

            ListenToToolDataChangedEvents(false);

            if (_toolMonitoringService != null)
            {
                _toolMonitoringService.SafetyOptionsChanged -= SafetyOptionsChanged;
            }

            if (_observer != null)
            {
                _observer.StatementRemoving -= Observer_OnStatementRemoving;
            }
        }

        private void SelectionManager_SelectionChanged(object sender, EventArgs e)
        {
            // Robot data is bound before the visualizer, because both prechecks skip a component
            // equal to _selectedRrsRobotComponent, which the visualizer step updates.
            var selectedComponent = GetSelectedRobotComponent();
            SetPanelRobotData(selectedComponent);
            SetPanelVisualizerController(selectedComponent);
            CanStopPanelBeEnabled();
        }

        private void SetupSilentExecutor(ISilentExecutor silentEx)
        {
            // Handlers are attached before Execute so that no event of the run is missed.
            silentEx.PositionStatementReached += Executor_StatementExecuted;
            silentEx.OnFinished += SilentExecutor_OnFinished;
            silentEx.OnSweptVolume += SilentExecutor_OnOnSweptVolume;
            silentEx.Execute(StartPositionStatement, EndPositionStatement);
        }

        private void SilentExecutor_OnFinished(object sender, EventArgs e)
        {
            int resetResult = 0, resetDetail = 0;
            // The finally block resets the robot instance and tears down the silent executor even
            // when closing the run throws.
            try
            {
                StartStopSimulation(false);
                StartSweptVolume(false);
            }
            finally
            {
                GetSelectedRobotComponent().GetRobot()?.Executor?.RrsRobotController?.GetRrsRobotInstance()?.GetMotionController().RrsRobotInstance.Reset(0, ref resetResult, ref resetDetail);
                SilentExecutorReset();
            }
        }

        private void SilentExecutor_OnOnSweptVolume(object sender, SweptVolumeEventArgs e)
        {
            // Replays the collected interpolation positions: each non-duplicate one sets the robot
            // joints and advances the swept volume one step. The finally block ends generation
            // even when a step fails.
            try
            {
                StartSweptVolume(true);
                if (_sweptVolumeInterface == null || !_sweptVolumeInterfaceStarted)
                {
                    return;
                }

                foreach (var position in e.DataCollection.InterpolationSegments.SelectMany(i => i.InterpolationPositions))
                {
                    if (!position.IsDuplicate)
                    {
                        var axisValues = position.JointPositionValue?.AxesValues;
                        if (axisValues != null)
                        {
                            GetSelectedRobotComponent()?.GetRobot()?.RobotController?.SetJointValuesInRadians(axisValues);
                        }
                        _sweptVolumeInterface?.Next();
                    }
                }
            }
            finally
            {
                StartSweptVolume(false);
            }
        }

        private void SubscribeEventHandlers()
        {            
            // Every handler is removed before it is added, so repeated calls keep one
            // subscription. The executor handler is removed here and added again after
            // SelectionManager_SelectionChanged, which may assign a new executor through its
            // setter.
            if (Executor != null)
            {
                Executor.StatementExecuted -= Executor_StatementExecuted;
            }

            if (Application != null)
            {
                Application.World.ComponentAdded -= World_ComponentAdded;
                Application.World.ComponentAdded += World_ComponentAdded;
                Application.World.ComponentRemoving -= World_ComponentRemoving;
                Application.World.ComponentRemoving += World_ComponentRemoving;
                Application.Simulation.SimulationReset -= Simulation_SimulationReset;
                Application.Simulation.SimulationReset += Simulation_SimulationReset;
                Application.Simulation.SimulationRun -= Simulation_SimulationRun;
                Application.Simulation.SimulationRun += Simulation_SimulationRun;                
            }

            if (_selectionManager != null)
            {
                _selectionManager.StatementSelectionHandler.Selected -= StatementSelectionHandler_Selected;
                _selectionManager.StatementSelectionHandler.Selected += StatementSelectionHandler_Selected;
                _selectionManager.SelectionChanged -= SelectionManager_SelectionChanged;
                _selectionManager.SelectionChanged += SelectionManager_SelectionChanged;
                // Brings the panel in line with the current selection right away.
                SelectionManager_SelectionChanged(null, null);
            }

            if (Executor != null)
            {
                Executor.StatementExecuted -= Executor_StatementExecuted;
                Executor.StatementExecuted += Executor_StatementExecuted;
            }

            if (StoredComponent != null)
            {
                ((IWrapper)StoredComponent).ObjectInvalidated -= selectedGeometryStoreComponent_ObjectInvalidated;
                ((IWrapper)StoredComponent).ObjectInvalidated += selectedGeometryStoreComponent_ObjectInvalidated;
            }

            ListenToToolDataChangedEvents(true);

            if (_toolMonitoringService != null)
            {
                _toolMonitoringService.SafetyOptionsChanged -= SafetyOptionsChanged;
                _toolMonitoringService.SafetyOptionsChanged += SafetyOptionsChanged;
            }

            if (_observer != null)
            {
                _observer.StatementRemoving -= Observer_OnStatementRemoving;
                _observer.StatementRemoving += Observer_OnStatementRemoving;
            }
        }

        private void ToolDataChanged(object sender, EventArgs e)
        {
            FillToolList();
        }

        private void UseRcs_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Clearing _selectedRrsRobotComponent defeats the same-component checks, so the
            // reselection rebinds fully.
            CanStopPanelBeEnabled();
            _selectedRrsRobotComponent = null;
            SelectionManager_SelectionChanged(null, null);
        }

        private void World_ComponentAdded(object sender, ComponentAddedEventArgs e)
        {
            // The helper component is already first in the list.
            if (e.Component.Name != ServiceProperties.GetValue(StoppingDistanceProperties.NewComponentName, ""))
            {
                ServiceProperties.GetValue(StoppingDistanceProperties.ComponentsList, new System.Collections.ObjectModel.ObservableCollection<string>()).Add(e.Component.Name);
            }
        }

        private void World_ComponentRemoving(object sender, ComponentRemovingEventArgs e)
        {
            // Drops the store component and resets the selection to the helper entry at index 0
            // before the name leaves the list.
            if (StoredComponent == e.Component)
            {
                StoredComponent = null;
                ServiceProperties.SetValue(StoppingDistanceProperties.SweepComponentsSelectedIndex, 0);
                PrintLine(Resources.StoredComponentRemovingMsg, true);
            }

            ServiceProperties.GetValue(StoppingDistanceProperties.ComponentsList, new System.Collections.ObjectModel.ObservableCollection<string>()).Remove(e.Component.Name);
        }

        #endregion StopSimulation

        /// <summary>
        /// Chooses between removing and adding the world, simulation, selection, tool and observer
        /// handlers.
        /// </summary>
        public enum EventHandlerStatus
        {
            Remove,
            Subscribe
        }
    }
}
