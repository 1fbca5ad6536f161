/*
 * Builds the parameter list shown for a kinematic machine. The constructor runs the minimal MADA
 * version check, demands the IMadaServicesFactory service, then adds groups of parameter view
 * models in a fixed order: soft bounds, axis home, root frame, axis coupling, general
 * transformation parameters, the linear unit and dynamic model groups, external transformation and
 * end node parameters. Child view models are hooked to OnParameterIsDirtyChanged as they are
 * added, so their dirty changes reach this view model. Several helpers are created lazily and
 * cached in fields, while MadaServices is fetched from the factory on each access, using the
 * controller's context or a catalog editor context. For a linear unit in WorkVisual, soft bounds
 * are left out and the linear unit and dynamic model groups are placed at the top.
 */
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Common.LockHandling;
using BelneVel.MadaConfiguration.FileGenerators;
using BelneVel.MadaConfiguration.Interfaces;
using System;
using System.Linq;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.MadaConfiguration.ViewModel
{
    /// <summary>
    /// ViewModel of a KinematicMachine
    /// </summary>
    public sealed class KinematicMachineViewModel : DomainObjectViewModel<IKinematicMachine>
    {
        // fields
        private readonly IMadaServicesFactory madaServicesFactory;
        /// <summary>
        /// Kept so UpdateCultureDependentValues can resolve the name and description again; stays
        /// null when the first geometric state is null.
        /// </summary>
        private FrameParameterViewModel rootFrameParameterViewModel;
        /// <summary>
        /// Filled on the first read of MachineServices and reused afterwards.
        /// </summary>
        private IKinematicMachineServices machineServices;

        /// <summary>
        /// Created once by the SoftBoundsViewModel getter, which also hooks its dirty event.
        /// </summary>
        private SoftBoundsParameterViewModel softBoundsViewModel;
        /// <summary>
        /// Created on first read of ExternalKinematicTransformationParameters for machines that are
        /// not robots.
        /// </summary>
        private TransformationViewModel externalKinematicTransformationParameters;
        private DividerParameterViewModel rootNodeMotorAxisGearRatio;
        /// <summary>
        /// Only created on the linear unit path in WorkVisual; disposed together with this view
        /// model.
        /// </summary>
        private LinearUnitParameterViewModel klViewModel;

        /// <summary>
        /// Only created when a "UseDynamicModel" entry was found; receives pedestal changes from
        /// SelectedPedestal.
        /// </summary>
        private KlDynamicModelViewModel klDynamicModelViewModel;

        // constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="KinematicMachineViewModel" /> class.
        /// </summary>
        /// <param name="machine">The machine.</param>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="resolveResource">The resolve resource.</param>
        /// <param name="canParameterEditCondition">The can parameter edit condition.</param>
        /// <exception cref="ServiceNotFoundException">Required service IMadaServicesFactory</exception>
        public KinematicMachineViewModel(IKinematicMachine machine, IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition)
            : base(machine, serviceProvider, resolveResource, canParameterEditCondition)
        {
            // The minimal MADA version check runs first, before any parameter is built.
            machine.HasMinimalMadaVersion(true);
            
            ShowFooter = true;
            // Without the factory MadaServices cannot be produced, so construction stops with
            // ServiceNotFoundException.
            madaServicesFactory = ServiceProvider.GetService(typeof(IMadaServicesFactory)) as IMadaServicesFactory;

            if (madaServicesFactory == null)
            {
                throw new ServiceNotFoundException($"Required service {nameof(IMadaServicesFactory)}");
            }

            // True only for a linear unit while the current tool is WorkVisual; then soft bounds
            // are skipped and the linear unit and dynamic model groups are added instead.
            bool showOnlyTargetKine = IsLinearUnit && AccessRightsManager.CurrentTool == KnownTools.WorkVisual;
            if (!showOnlyTargetKine)
            {
                AddSoftBoundParameter();
            }
            AddAxisHomeParameters();
            AddRootFrameParameter(machine);
            // Coupling parameters are only offered when the machine has at least two kinematic
            // nodes.
            if (machine.KinematicNodes.Count > 1)
            {
                AddAxisCouplingParameters();
            }
            AddGeneralMachineParameters();
            if (showOnlyTargetKine)
            {
                AddLinearUnitWithRobotParameters();
                // Runs after the linear unit view model was inserted at position 0 and after the
                // general parameters exist, because it searches Parameters for "UseDynamicModel"
                // and moves that entry to position 1, right behind the linear unit.
                AddKlDnyamicModuleParameters();
            }
            AddExternalKinematicTransformationParametes();
            AddEndNodeParameters(machine);
        }

        private void AddEndNodeParameters(IKinematicMachine machine)
        {
            // The null-conditional call lets a null machine pass; no end node means no end node
            // parameters are added.
            IKinematicNode endNode = machine?.GetDefaultEndnode();
            if (endNode != null)
            {
                if (endNode.MasterDrive != null)
                {
                    AddDriveParameters(endNode.DisplayName, string.Empty, endNode.MasterDrive, 1);
                }
                // Of the end node's own parameters only "AxisType" is listed, with its group key
                // built from the node's display name, " - " and its original group.
                PropertyViewModel axisTypeparam = GetParameters(endNode).FirstOrDefault(x => x.Id == "AxisType");
                if (axisTypeparam != null)
                {
                    axisTypeparam.IsDirtyChanged += OnParameterIsDirtyChanged;
                    axisTypeparam.GroupKey = endNode.DisplayName + " - " + axisTypeparam.Group;
                    Parameters.Add(axisTypeparam);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KinematicMachineViewModel" /> class.
        /// </summary>
        /// <param name="machine">The machine.</param>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="resolveResource">The resolve resource.</param>
        public KinematicMachineViewModel(IKinematicMachine machine, IServiceProvider serviceProvider, Func<string, string> resolveResource)
            : this(machine, serviceProvider, resolveResource, null)
        {
        }

        /// <summary>
        /// Gets the MADA kinematic machine services.
        /// </summary>
        public IKinematicMachineServices MachineServices
        {
            get
            {
                // The services are computed once per view model and then reused.
                return machineServices ?? (machineServices = MadaServices.GetKinematicMachineServices(DomainObject));
            }
        }

        /// <summary>
        /// Determines whether this instance is linear unit.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is a linear unit; otherwise, <c>false</c>.
        /// </value>
        public bool IsLinearUnit
        {
            get
            {
                // Computed again on every read; the constructor reads it once to decide
                // showOnlyTargetKine.
                return MadaServices.IsLinearUnit(DomainObject);
            }
        }

        /// <summary>
        /// Determines whether RobRoot is the kinematics root, in case of a MadaKinematicGroup.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is rob root kinematic]; otherwise, <c>false</c>.
        /// </value>
        public bool IsRobRootKinematic
        {
            get
            {
                return MachineServices.IsRobRootKinematic();
            }
        }

        /// <summary>
        /// Gets the external kinematic transformation parameters.
        /// </summary>
        /// <value>
        /// The external kinematic transformation parameters.
        /// </value>
        public TransformationViewModel ExternalKinematicTransformationParameters
        {
            get
            {
                // Robots get no external transformation view model, so this returns null for them
                // and nothing is cached.
                if (DomainObject.IsRobot)
                {
                    return null;
                }
                return externalKinematicTransformationParameters
                    ?? (externalKinematicTransformationParameters =
                        new TransformationViewModel(
                            DomainObject, ServiceProvider, ResolveResource, 
                            ViewModelCreator.CanParameterEditCondition, MadaServices, MachineServices));
            }
        }

        private IPedestal selectedPedestal;

        /// <summary>
        /// Gets or sets the selected pedestal.
        /// </summary>
        public IPedestal SelectedPedestal
        {
            get
            {
                return selectedPedestal;
            }
            set
            {
                // Reassigning the same pedestal returns early, so the dynamic model is not
                // refreshed and no change notification is raised.
                if (Equals(value, selectedPedestal)) return;
                selectedPedestal = value;
                // The dynamic model reads the pedestal through the lambda given at its creation,
                // so it sees the new value here; before that model exists this call does nothing.
                klDynamicModelViewModel?.UpdatePedestalInfo(true);
                FirePropertyChanged(() => SelectedPedestal);
            }
        }

        /// <summary>
        /// Gets the SoftBound viewmodel.
        /// </summary>
        /// <value>
        /// The SoftBound viewmodel.
        /// </value>
        public SoftBoundsParameterViewModel SoftBoundsViewModel
        {
            get
            {
                if (softBoundsViewModel == null)
                {
                    // Created and hooked only once; later reads return the same instance.
                    softBoundsViewModel = new SoftBoundsParameterViewModel(MachineServices, ServiceProvider,
                        ResolveResource, ViewModelCreator.CanParameterEditCondition);
                    softBoundsViewModel.IsDirtyChanged += OnParameterIsDirtyChanged;
                }
                return softBoundsViewModel;
            }
        }

        /// <summary>
        /// Gets the motor gear ratio viewmodel.
        /// </summary>
        /// <value>
        /// The motor gear ratio viewmodel.
        /// </value>
        public DividerParameterViewModel RootNodeMotorAxisGearRatio
        {
            get
            {
                if (rootNodeMotorAxisGearRatio == null)
                {
                    // Follows the fixed path Mada, Krc, MotorAxisGearRatio below the root node's
                    // properties; if the created view model is not a DividerParameterViewModel,
                    // the field stays null and creation is tried again on the next read.
                    var ratio = DomainObject.RootNode.PropertiesRoot.Nodes["Mada"].Nodes["Krc"]
                        .Nodes["MotorAxisGearRatio"];
                    rootNodeMotorAxisGearRatio = ViewModelCreator.Create(ratio, this) as DividerParameterViewModel;
                }
                return rootNodeMotorAxisGearRatio;
            }
        }
        #region overrides

        /// <summary>
        /// this must be called after a culture change, use
        ///             UpdateCultureDependentValues for updating all relevant data or overwrite it
        ///             if normal update of culture dependentvalues needs overwriting.
        /// </summary>
        public override void UpdateCultureDependentValues()
        {
            base.UpdateCultureDependentValues();
            // Null when the machine's first geometric state was null and no root frame view model
            // was built.
            if (rootFrameParameterViewModel != null)
            {
                rootFrameParameterViewModel.Name = ResolveResource("RootFrame");
                rootFrameParameterViewModel.Description = ResolveResource("RootFrameInfo");
            }
        }
        #endregion

        /// <summary>
        /// Gets the  MADA services.
        /// </summary>
        public IMadaServices MadaServices
        {
            get
            {
                // A machine with a controller uses services for that controller; without one, a
                // catalog editor context is used.
                if (DomainObject.Controller != null)
                {
                    return madaServicesFactory.GetMadaServices(DomainObject.Controller);
                }
                return madaServicesFactory.GetMadaServices(new CatalogEditorEnvironmentContext());
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first, then the two linear unit view models, which are
            // null unless that path ran.
            base.Dispose(disposing);

            klViewModel?.Dispose();
            klDynamicModelViewModel?.Dispose();
        }

        /// <summary>
        /// Adds the axis coupling parameters.
        /// </summary>
        private void AddAxisCouplingParameters()
        {
            // Only called for machines with more than one kinematic node.
            var axisCouplingParameters = new AxisCouplingParametersViewModel(DomainObject, ServiceProvider, ResolveResource, ViewModelCreator.CanParameterEditCondition);
            axisCouplingParameters.IsDirtyChanged += OnParameterIsDirtyChanged;
            Parameters.Add(axisCouplingParameters);
        }

        /// <summary>
        /// Adds the axis home parameters.
        /// </summary>
        private void AddAxisHomeParameters()
        {
            var homeParameters = new AxisHomePositionParametersViewModel(MadaServices.GetKinematicMachineServices(DomainObject), ServiceProvider, ResolveResource, ViewModelCreator.CanParameterEditCondition);
            // Hidden home parameters are neither added nor hooked to the dirty handler.
            if (homeParameters.IsVisible)
            {
                homeParameters.IsDirtyChanged += OnParameterIsDirtyChanged;
                Parameters.Add(homeParameters);
            }
        }

        /// <summary>
        /// Adds the parametes.
        /// </summary>
        private void AddExternalKinematicTransformationParametes()
        {
            var provider = new TransformationParameterProvider(this, ResolveResource, ViewModelCreator.CanParameterEditCondition, AccessRightsManager);

            // Only visible transformation parameters are listed and hooked; invisible ones are
            // dropped.
            foreach (PropertyViewModel parameterViewModel in provider.CreateParameters())
            {
                if (parameterViewModel.IsVisible)
                {
                    Parameters.Add(parameterViewModel);
                    parameterViewModel.IsDirtyChanged += OnParameterIsDirtyChanged;
                }
            }
        }

        /// <summary>
        /// Adds the general machine parameters.
        /// </summary>
        private void AddGeneralMachineParameters()
        {
            var viewModel = new RobotTransformationParameterViewModel(DomainObject, ServiceProvider, ResolveResource, ViewModelCreator.CanParameterEditCondition);
            viewModel.IsDirtyChanged += OnParameterIsDirtyChanged;
            Parameters.Add(viewModel);
            // Node group parameters go into the combined view model before the machine's own
            // parameters are sorted below.
            AddNodeGroupParameters(viewModel, DomainObject);
            
            foreach (PropertyViewModel propertyViewModel in GetParameters())
            {
                // Entries of the "RobotTransformationParameters" group are placed inside the
                // combined view model rather than the top-level list; other entries are listed
                // only when visible.
                if (propertyViewModel.GroupKey == "RobotTransformationParameters")
                {
                    viewModel.Add(propertyViewModel);
                    viewModel.AddParameter(propertyViewModel); //#238194: When RObRooth Kinematic the Translation and rotation is needed as well
                }
                else if (propertyViewModel.IsVisible)
                {
                    propertyViewModel.IsDirtyChanged += OnParameterIsDirtyChanged;
                    Parameters.Add(propertyViewModel);
                }
            }
        }

        /// <summary>
        /// Adds the node group parameters.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="machine">The machine.</param>
        private void AddNodeGroupParameters(RobotTransformationParameterViewModel viewModel, IKinematicMachine machine)
        {            
            foreach (IKinematicNodeGroup kinematicNodeGroup in machine.KinematicNodeGroups)
            {
                // Every group parameter is added to the combined view model, but registered with
                // AddParameter only when the group itself is visible.
                bool axisParamsVisible = AccessRightsManager.IsVisible(kinematicNodeGroup);
                var parameterViewModels = GetParameters(kinematicNodeGroup).ToList();

                // Entries grouped as "AxisTypeParameter" are regrouped under "AxisParameters"
                // before being handed over.
                parameterViewModels
                    .Where(p => p.GroupKey == "AxisTypeParameter")
                    .ForEach(p => p.GroupKey = "AxisParameters");

                foreach (var parameterViewModel in parameterViewModels)
                {
                    viewModel.Add(parameterViewModel);
                    if (axisParamsVisible)
                    {
                        viewModel.AddParameter(parameterViewModel);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the root frame parameter.
        /// </summary>
        private void AddRootFrameParameter(IKinematicMachine machine)
        {
            // The first geometric state of the machine is taken as its root frame.
            IGeometricState rootFrame = machine.GeometricStates[0];
            if (rootFrame != null)
            {
                rootFrameParameterViewModel = new FrameParameterViewModel(rootFrame, "Offset", "VariableName",
                ResolveResource("RootFrame"),
                ResolveResource("RootFrameInfo"), "CellParameters",
                ServiceProvider, ResolveResource, ViewModelCreator.CanParameterEditCondition, machine.IsRobot);

                rootFrameParameterViewModel.IsDirtyChanged += OnParameterIsDirtyChanged;

                Parameters.Add(rootFrameParameterViewModel);            }
            
           
        }

        /// <summary>
        /// Adds the soft bound parameter.
        /// </summary>
        private void AddSoftBoundParameter()
        {
            // Reading the property creates and hooks the view model; it is added to the list only
            // when visible.
            softBoundsViewModel = SoftBoundsViewModel;
            if (softBoundsViewModel.IsVisible)
            {
                Parameters.Add(softBoundsViewModel);
            }
        }

        /// <summary>
        /// Adds the landalia linear unit parameters.
        /// </summary>
        private void AddLinearUnitWithRobotParameters()
        {
            klViewModel = new LinearUnitParameterViewModel(this, (IAtomsServices)ServiceProvider.GetService(typeof(IAtomsServices)), ResolveResource, ViewModelCreator.CanParameterEditCondition);
            if (klViewModel.IsVisible)
            {
                klViewModel.IsDirtyChanged += OnParameterIsDirtyChanged;
                // Inserted at position 0 so the linear unit parameters head the list.
                Parameters.Insert(0, klViewModel);
            }
        }

        private void AddKlDnyamicModuleParameters()
        {
            // The loop runs to the end, so index holds the last entry with Id "UseDynamicModel",
            // or -1 when there is none.
            int index = -1;
            for (int i = 0; i < Parameters.Count; i++)
            {
                if (Parameters[i].Id.Equals("UseDynamicModel"))
                {
                    index = i;
                }
            }

            if (index != -1)
            {
                Parameters[index].GroupKey = ResolveResource("LinearUnitDynamicData");
                // The entry moves to position 1; found at 7, it moves to 1 and later entries shift
                // up, and the dynamic model view model then goes to position 2.
                Parameters.Move(index, 1);
                index = 1;

                // Looks the same entry up again by Id and casts it, so the dynamic model can
                // follow this boolean parameter.
                var createDynModelConf = (BooleanParameterViewModel)Parameters.FirstOrDefault(p => p.Id == "UseDynamicModel");

                klDynamicModelViewModel = new KlDynamicModelViewModel(
                DomainObject,
                ServiceProvider,
                MadaServices,
                ResolveResource,
                ViewModelCreator.CanParameterEditCondition,
                createDynModelConf, 
                () => SelectedPedestal);

                // Only a visible dynamic model gets its resource key, group and name and is
                // inserted directly after the "UseDynamicModel" entry.
                if (klDynamicModelViewModel.IsVisible)
                {
                    klDynamicModelViewModel.ResourceKey = "DynamicModelMasses";
                    klDynamicModelViewModel.GroupKey = ResolveResource("LinearUnitDynamicData");
                    klDynamicModelViewModel.Name = ResolveResource("DynamicModelMasses");
                    klDynamicModelViewModel.IsDirtyChanged += OnParameterIsDirtyChanged;
                    Parameters.Insert(index + 1, klDynamicModelViewModel);
                }
            }
        }
    }
}
