/*
 * Registers a component that hands out this module's services and code-generation transformers,
 * and keeps solution data in step with cell events. GetService answers a fixed set of service
 * types, building each on first request and caching it in a field, and passes every other type to
 * the base component; the public properties resolve platform services the same way. Initialize
 * hooks the framework's startup event, whose handler initializes the configuration and subscribes
 * to solution open and close. Opening a solution subscribes to cell, transformation and catalog
 * events and runs the brake test check on each controller; closing detaches those handlers and
 * closes all machine catalogs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Compression;
using System.Linq;

using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.CellServices;
using BelneVel.AtomsServices.Interfaces.CriticalParameters;
using BelneVel.AtomsServices.Interfaces.DeviceControllerServices;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CodeGeneration;
using BelneVel.CodeGeneration.PlugIn;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.MadaConfiguration.Atomizers;
using BelneVel.MadaConfiguration.BrakeTest;
using BelneVel.MadaConfiguration.BrakeTestChecksum;
using BelneVel.MadaConfiguration.Configuration;
using BelneVel.MadaConfiguration.DataAccess;
using BelneVel.MadaConfiguration.DataAccess.Implementation;
using BelneVel.MadaConfiguration.FileGenerators;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.MachinesCatalog;
using BelneVel.MadaConfiguration.MeasurementDataAccessor;
using BelneVel.MadaConfiguration.Parameters;
using BelneVel.MadaConfiguration.Tracing;
using BelneVel.TransformationService;
using BelneVel.Common.Configuration;

using Container = BelneVel.CoreUtil.DependencyInjection.Container;
using IContainer = BelneVel.CoreUtil.DependencyInjection.IContainer;

namespace BelneVel.MadaConfiguration
{
    using Syritia.Components;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.Model;
    using Syritia.UIFramework;

    /// <summary>
    /// Describes the MadaConfiguration component.<br />
    /// Use this class for example to register user interfaces or objects to shows parameters in Developer view.
    /// </summary>
    public class MadaConfigurationComponent : SyritiaComponent,
        IPlugInSource,
        IServiceProvider,
        ICriticalParameterProvidersFactory
    {
        #region Constants and Fields

        /// <summary>
        /// Gets the resource name.
        /// </summary>
        public const string ResourceNameMadaConfiguration = "BelneVel.MadaConfiguration.Resources";

        /// <summary>
        /// Static, so one logger serves every instance; it records catalog removals and failed
        /// connection refreshes.
        /// </summary>
        private static readonly IMadaLogger Logger = MadaLogger.GetInstance();

        // workaround: To get rid of this dependency the BrakeTestChecksum calculation
        // need to be adjusted.
        private static IBrakeTestConfigurationAccessor brakeTestConfigurationAccessor;

        /// <summary>
        /// These fields cache objects on first use, either built by GetService or fetched through
        /// the matching property. A null field means the object was not requested yet or the lookup
        /// returned null, and because each getter uses ??, the lookup is tried again on the next
        /// access.
        /// </summary>
        private IAtomsServices atomsServices;

        private IBusSynchronization busSynchronization;

        private ICatalogService catalogService;

        /// <summary>
        /// Unlike the other fields, this is set only when a solution with a cell opens and is reset
        /// to null on close; ClearMachineRootFrames does nothing while it is null.
        /// </summary>
        private ICellServices cellServices;

        private IChecksumCalculator checksumCalculator;

        private ICommandProvider commandProvider;

        private IComponentProposalService componentProposal;

        private IFilePathProvider filePathProvider;

        private IMadaServicesFactory madaServicesFactory;

        private MachineCatalogService machineCatalogService;

        private IObjectStore objectStore;

        private IObjectStoreConnector objectStoreConnector;

        private IParametersFactory parametersFactory;

        private IReadWriteAccessHandlerFactory readWriteAccessHandlerFactory;

        private IReadWriteAccessService readWriteAccessService;

        private IUIFramework2 uiFramework;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Provides the implemented <see cref="ICriticalParameterProvider"/> for this component.
        /// </summary>
        /// <returns>The implemented <see cref="ICriticalParameterProvider"/> for this component.</returns>
        public IEnumerable<ICriticalParameterProvider> GetCriticalParametersProviders()
        {
            // The accessor lives in a static field shared with GetService, so every component
            // instance and both callers get the same BrakeTestConfigurator, created by whichever
            // asks first. The sequence yields exactly one element.
            yield return (brakeTestConfigurationAccessor ?? (brakeTestConfigurationAccessor = new BrakeTestConfigurator())) as ICriticalParameterProvider;
        }

        /// <summary>
        /// Provides the services of this component and falls back to the services of the base component.
        /// </summary>
        /// <param name="service">Type of the requested service.</param>
        /// <returns>The service instance or null if it is not available.</returns>
        public new object GetService(Type service)
        {
            // Declared with new, so it hides the base method instead of overriding it. Calls made
            // through this class, including its own properties, and calls through
            // IServiceProvider, which the class lists again, reach this version; a caller holding
            // the base type reaches only the base method. Each branch builds its object once and
            // caches it, and any unmatched type falls through to base.GetService at the end.
            if (service == typeof(IFilePathProvider))
            {
                return this.filePathProvider ?? (this.filePathProvider = new FilePathProvider());
            }

            if (service == typeof(IParametersFactory))
            {
                // The access rights manager is requested straight from base.GetService because
                // this method does not handle that type; both constructor arguments are fixed at
                // first creation.
                return this.parametersFactory
                       ?? (this.parametersFactory = new ParametersFactory(
                               PropertiesAccessorFactory.GetInstance(this.ObjectStore),
                               base.GetService(typeof(IAccessRightsManager)) as IAccessRightsManager));
            }

            if (service == typeof(IMadaServicesFactory))
            {
                // Delegates to the property, which builds and caches the factory, so this branch
                // and the property share one instance.
                return this.MadaServicesFactory;
            }

            if (service == typeof(IObjectStoreConnector))
            {
                return this.objectStoreConnector
                       ?? (this.objectStoreConnector = new ObjectStoreConnector(this.ObjectStore));
            }

            if (service == typeof(IReadWriteAccessService))
            {
                // The handler map is read from the component framework configuration once, on the
                // first request for this service.
                return this.readWriteAccessService
                       ?? (this.readWriteAccessService = new ReadWriteAccessService(
                               ReadWriteAccessConfigurationReader.CreateReadWriteAccessHandlerMap(this.ComponentFramework)));
            }

            if (service == typeof(IReadWriteAccessHandlerFactory))
            {
                // Needs the services factory and AtomsServices; the latter resolves through this
                // method and ends at the base component.
                return this.readWriteAccessHandlerFactory
                       ?? (this.readWriteAccessHandlerFactory =
                               new ModelReadWriteAccessHandlerFactory(this.MadaServicesFactory, this.AtomsServices));
            }

            if (service == typeof(IBrakeTestConfigurationAccessor))
            {
                // Uses the same static field as GetCriticalParametersProviders, so the accessor is
                // shared across instances rather than cached per component.
                return brakeTestConfigurationAccessor
                       ?? (brakeTestConfigurationAccessor = new BrakeTestConfigurator());
            }

            if (service == typeof(IChecksumCalculator))
            {
                // The checksum calculator receives the parameters factory, which is created on
                // demand if IParametersFactory was never requested before.
                return this.checksumCalculator
                       ?? (this.checksumCalculator = new ChecksumCalculator(
                               (IParametersFactory)this.GetService(typeof(IParametersFactory))));
            }

            if (service == typeof(IComponentProposalService))
            {
                // The three commands are fetched from CommandProvider only on the first request;
                // later requests return the cached service holding the commands it got then.
                if (this.componentProposal == null)
                {
                    var changeControllerCommand = this.CommandProvider.GetCommand<IChangeControllerCommand>();
                    var addComponentCommand = this.CommandProvider.GetCommand<IAddControllerComponentCommand>();
                    var deleteComponentCommand = this.CommandProvider.GetCommand<IDeleteControllerComponentCommand>();
                    this.componentProposal = new ComponentProposalService(
                        this.MadaServicesFactory,
                        this.CatalogService,
                        changeControllerCommand,
                        addComponentCommand,
                        deleteComponentCommand);
                }

                return this.componentProposal;
            }

            if (service == typeof(IMachineCatalogService))
            {
                // Built through a new dependency container over the component framework instead of
                // a direct constructor call. OnCatalogRemoved and OnSolutionClosed null-check this
                // field, so they only act on catalogs after the service has been requested here.
                return this.machineCatalogService
                       ?? (this.machineCatalogService =
                               new Container(this.ComponentFramework).Create<MachineCatalogService>());
            }

            // Every other type, including IAtomsServices, IObjectStore and the other types the
            // properties below ask for, is resolved by the base component.
            return base.GetService(service);
        }

        #endregion

        #region IPlugInSource Members

        /// <summary>
        /// Gets the platform model.
        /// </summary>
        public IPlatformModel Model
        {
            get
            {
                // No platform model is supplied; consumers receive null.
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the transformation profile.
        /// </summary>
        public ITransformationProfile Profile { get; set; }

        /// <summary>
        /// Gets the post processors.
        /// </summary>
        public IList<IPostProcessor<IPlatformModel>> PostProcessors
        {
            get
            {
                // Returns a new empty list on every read, so items added through this property are
                // not kept.
                return new List<IPostProcessor<IPlatformModel>>();
            }
        }

        /// <summary>
        /// Returns a list of transformers suitable for the specified type.
        /// Only types implementing the IDeviceController interface are supported.
        /// </summary>
        /// <typeparam name="T">
        /// Type for which a transformer should be provided.
        /// Only types implementing the IDeviceController interface are supported.
        /// </typeparam>
        /// <returns>A list of matching transformers for the specified type.</returns>
        public IList<ITransformer<T, IPlatformModel>> GetTransformer<T>()
        {
            // Example: for T of IDeviceController or any type implementing it, the list holds one
            // MadaTransformer; for any other T it is returned empty.
            var transformer = new List<ITransformer<T, IPlatformModel>>();

            if (typeof(IDeviceController).IsAssignableFrom(typeof(T)))
            {
                // The cast goes through object because the compiler cannot convert MadaTransformer
                // to ITransformer<T, IPlatformModel> for an open T; it is checked at run time
                // instead. A new transformer and file model factory are created on each call.
                transformer.Add((ITransformer<T, IPlatformModel>)(object)new MadaTransformer(this.MadaServicesFactory, new MadaFileModelFactory(this.Site), BusSynchronization, this.Site));
            }

            return transformer;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets the AtomsServices.
        /// </summary>
        public IAtomsServices AtomsServices
        {
            get
            {
                // Resolves through this class's GetService, which passes the type to the base
                // component; a null result is not cached, so the lookup repeats on each read until
                // it returns a service.
                return this.atomsServices
                       ?? (this.atomsServices = this.GetService(typeof(IAtomsServices)) as IAtomsServices);
            }
        }

        /// <summary>
        ///     Gets the busSynchronization.
        /// </summary>
        public IBusSynchronization BusSynchronization
        {
            get
            {
                // Unlike the other properties, this uses a direct cast, so a service of another
                // type throws InvalidCastException instead of leaving null.
                return this.busSynchronization
                       ?? (this.busSynchronization =
                               (IBusSynchronization)this.GetService(typeof(IBusSynchronization)));
            }
        }

        /// <summary>
        ///     Gets the catalogService.
        /// </summary>
        public ICatalogService CatalogService
        {
            get
            {
                return this.catalogService ?? (this.catalogService =
                           this.GetService(typeof(ICatalogService)) as ICatalogService);
            }
        }

        /// <summary>
        /// Provides command provider handling all commands, available by an instance of this component.
        /// </summary>
        public ICommandProvider CommandProvider
        {
            get
            {
                return this.commandProvider ?? (this.commandProvider =
                           this.GetService(typeof(ICommandProvider)) as ICommandProvider);
            }
        }

        /// <summary>
        ///     Gets the MadaServicesFactory.
        /// </summary>
        public IMadaServicesFactory MadaServicesFactory
        {
            get
            {
                // The factory receives this component itself and is created on first use, so
                // GetService, GetTransformer and the event handlers all share one instance.
                return this.madaServicesFactory
                       ?? (this.madaServicesFactory =
                               new MadaServicesFactory(PropertiesAccessorFactory.GetInstance(this.ObjectStore), this));
            }
        }

        /// <summary>
        /// Property to easily retrieve the <see cref="ObjectStore"/> object
        /// </summary>
        public IObjectStore ObjectStore
        {
            get
            {
                // ClearMachineRootFrames and the solution handlers read the objectStore field
                // directly, relying on OnStartupCompleted having filled it through this property.
                return this.objectStore
                       ?? (this.objectStore = this.GetService(typeof(IObjectStore)) as IObjectStore);
            }
        }

        /// <summary>
        /// Provides the template text engine.
        /// </summary>
        public ITextTransformationEngine TextEngine
        {
            get
            {
                // No template engine is supplied; consumers receive null.
                return null;
            }
        }

        /// <summary>
        ///     Gets the UIFramework.
        /// </summary>
        public IUIFramework2 UIFramework
        {
            get
            {
                return this.uiFramework
                       ?? (this.uiFramework = this.GetService(typeof(IUIFramework2)) as IUIFramework2);
            }
        }

        /// <summary>
        /// Dependency container created in Initialize; null until then.
        /// </summary>
        internal IContainer TypeLoader { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the component.
        /// </summary>
        public override void Initialize()
        {
            // The startup handler is attached before base.Initialize runs, so it is registered
            // before the base component finishes initializing.
            this.TypeLoader = new Container(this.ComponentFramework);
            ComponentFramework.StartupCompleted += this.OnStartupCompleted;
            base.Initialize();
        }

        private void ClearMachineRootFrames(IKinematicMachine kinematicMachine)
        {
            // Nothing is removed for a machine without a controller, or while no solution cell is
            // open and cellServices is null.
            if (kinematicMachine.Controller == null || this.cellServices == null)
            {
                return;
            }

            var roboTeam = kinematicMachine.Controller.Team;
            // Measurement data for the deleted machine is removed from every controller of its
            // team, while a controller outside a team is handled alone. Example: a machine whose
            // controller belongs to a team of three causes three removals.
            var controllers = roboTeam == null
                                  ? new List<IDeviceController>
                                  {
                                      kinematicMachine.Controller
                                  }
                                  : roboTeam.Controllers.ToList();
            foreach (var controller in controllers)
            {
                // A new path provider and accessor are built for each controller over the current
                // cell.
                var domainObjectProvider = new HashedPathProvider(this.cellServices.Cell);
                var measurementDataAccessor = new MeasurementDataAccessor.MeasurementDataAccessor(
                    controller,
                    this.objectStore,
                    domainObjectProvider);
                measurementDataAccessor.RemoveMeasurementData(kinematicMachine);
            }
        }

        /// <summary>
        /// This method fixes the configuration of the Maxxlimit up to the v1.7.2 version.
        /// The fix is not required if another tool (like the WIJG) has fixed the values before.
        /// </summary>
        /// <param name="deviceController">Device controller which provides the <see cref="IBrakeTestConfigurationAccessor"/> object.</param>
        private void FixBraketestSettings(IDeviceController deviceController)
        {
            if (ApplicationEnvironment.Current != null &&
                ApplicationEnvironment.Current.ApplicationName.Contains(
                    "ProjectGeneratorConsole", StringComparison.InvariantCultureIgnoreCase))
            {
                // Console tool project generator should run through without considerations of the current
                // configuration as this is mainly used to generate baselines throughout different versions.
                return;
            }

            // Old maxxlimit config doesn't have a device controller so it is not required.
            if (!this.IsNewBraketestConfiguration(deviceController))
            {
                return;
            }

            // Resolved through GetService, which returns the shared static accessor.
            var brakeTestConfiguration =
                this.GetService(typeof(IBrakeTestConfigurationAccessor))
                as IBrakeTestConfigurationAccessor;
            if (brakeTestConfiguration == null)
            {
                throw new ServiceNotFoundException(
                    "IBrakeTestConfigurationAccessor",
                    "BelneVel.MadaConfiguration.MadaConfigurationComponent");
            }

            // Controllers that are already configured keep their values; only unconfigured ones
            // receive the initial settings below (configuration id 0, motor temperature 46,
            // cool-down evaluation off).
            if (brakeTestConfiguration.IsConfigured(deviceController))
            {
                return;
            }

            const int BrakeTestConfigurationId = 0;
            const double BrakeTestConfigurationMotorTemperature = 46;
            const bool BrakeTestConfigurationEvaluateCoolDown = false;
            brakeTestConfiguration.SetInitialBrakeTestConfiguration(
                deviceController,
                BrakeTestConfigurationId,
                BrakeTestConfigurationMotorTemperature,
                BrakeTestConfigurationEvaluateCoolDown);
        }

        /// <summary>
        /// Handles a machine just added to the cell. For each kinematic node with a master drive
        /// whose special case key is "Agilus", that key is cleared, and so is each motor and servo
        /// expression key holding "Agilus". Drives with a missing key or any other value are
        /// skipped, together with their motor and servo.
        /// </summary>
        private void ModifyIfAgilus(IKinematicMachine agilus, IDeviceController controller)
        {
            IParametersFactory parametersFactory =
                (IParametersFactory)this.GetService(typeof(IParametersFactory));
            // One environment context is shared by every parameter read and write in this call.
            var environmentContext = new ViewModel.WorkVisualEnvironmentContext(controller);

            foreach (var node in agilus.KinematicNodes)
            {
                var drive = node.MasterDrive;
                if (drive == null)
                {
                    continue;
                }

                var driveParametersKrc =
                    parametersFactory.GetParameters<IDriveParametersKrc>(drive, environmentContext);
                if (!driveParametersKrc.MotorSpecialCaseKey.Exists
                    || driveParametersKrc.MotorSpecialCaseKey.Value != "Agilus")
                {
                    continue;
                }

                // Clearing writes an empty string rather than removing the key.
                driveParametersKrc.MotorSpecialCaseKey.SetValue(environmentContext, string.Empty);
                var motorParameters =
                    parametersFactory.GetParameters<IMotorParameters>(drive.Motor, environmentContext);
                foreach (var item in motorParameters.Expressions)
                {
                    if (item.SpecialCaseKey.Exists && item.SpecialCaseKey.Value == "Agilus")
                    {
                        item.SpecialCaseKey.SetValue(environmentContext, string.Empty);
                    }
                }

                var servoParameters =
                    parametersFactory.GetParameters<IServoParameters>(drive.Servo, environmentContext);
                foreach (var item in servoParameters.Expressions)
                {
                    if (item.SpecialCaseKey.Exists && item.SpecialCaseKey.Value == "Agilus")
                    {
                        item.SpecialCaseKey.SetValue(environmentContext, string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Only additions are handled. The added item is read from CurrentValues at NewIndex and
        /// passed on only if it is a kinematic machine and the event names a controller, which
        /// ModifyIfAgilus needs for its environment context.
        /// </summary>
        private void OnActiveDevicesChanged(
            object sender,
            BelneVel.AtomsServices.Interfaces.DeviceControllerServices.ControllerChildsChangedEventArgs<IActiveDevice> e)
        {
            if (e.ListChangedType != ListChangedType.ItemAdded)
            {
                return;
            }

            var kinematicMachine = e.CurrentValues.ElementAt(e.NewIndex) as IKinematicMachine;
            if (kinematicMachine == null || e.DeviceController == null)
            {
                return;
            }

            this.ModifyIfAgilus(kinematicMachine, e.DeviceController);
        }

        /// <summary>
        /// The removed catalog is closed only if the machine catalog service was created; otherwise
        /// only the log entry is written.
        /// </summary>
        private void OnCatalogRemoved(object sender, CatalogEventArgs args)
        {
            Logger.Debug("Catalog {0} was removed from solution.", args.CatalogName);
            this.machineCatalogService?.CloseCatalog(args.Catalog);
        }

        /// <summary>
        ///     Checks the firmware version to decide if the atoms brake test configuration has to be checked.
        /// </summary>
        /// <param name="deviceController">
        ///     Device controller which provides the <see cref="IBrakeTestConfigurationAccessor"/> object.
        /// </param>
        /// <returns>
        ///     True if the brake test configuration (maxximum limit 1.7.2 and above) has to be checked
        ///     False otherwise
        /// </returns>
        private bool IsNewBraketestConfiguration(IDeviceController deviceController)
        {
            if (string.IsNullOrEmpty(deviceController.FirmwareVersion))
            {
                return false;
            }

            System.Version result;
            var isTryParseSucceeded =
                System.Version.TryParse(deviceController.FirmwareVersion, out result);

            // Compared against 8.4: "8.4.2" gives true, "8.3.9" gives false, and a string that
            // does not parse, such as one containing letters, gives false. Version(8, 4) has no
            // build part, so "8.4.0" also compares as higher.
            return isTryParseSucceeded && result >= new System.Version(8, 4);
        }

        private void OnCellPhysicalObjectChanged(
            object sender,
            PhysicalObjectsChangedEventArgs<IPhysicalObject> e)
        {
            if (e.ListChangedType != ListChangedType.ItemDeleted)
            {
                return;
            }

            // For deletions, the removed item is read from OldValues at NewIndex; only kinematic
            // machines lead to measurement data being cleared.
            IPhysicalObject physicalObject = e.OldValues[e.NewIndex];
            if (physicalObject is IKinematicMachine)
            {
                this.ClearMachineRootFrames(physicalObject as IKinematicMachine);
            }
        }

        private void OnSolutionClosed()
        {
            // Handlers are detached from the same cell services object they were attached to in
            // OnSolutionOpened, then the reference is dropped so ClearMachineRootFrames stops
            // acting.
            if (this.cellServices != null)
            {
                this.cellServices.PhysicalObjectsChanged -= this.OnCellPhysicalObjectChanged;
                this.cellServices.CellActiveDevicesChanged -= this.OnActiveDevicesChanged;
                this.cellServices = null;
            }

            var transformationService =
                this.GetService(typeof(ITransformationService)) as ITransformationService;
            if (transformationService != null)
            {
                transformationService.TransformationStarted -= this.OnTransformationStarted;
            }

            // All catalogs are closed only if the catalog service exists; the catalog removal
            // handler is detached last.
            this.machineCatalogService?.CloseAllCatalogs();
            this.objectStore.Solution.CatalogRemoved -= this.OnCatalogRemoved;
        }

        private void OnSolutionOpened()
        {
            var cell = this.AtomsServices.TheCell;
            if (cell != null)
            {
                // Cell services are requested only when a cell is present; the handlers attached
                // here are the ones OnSolutionClosed removes.
                this.cellServices = this.AtomsServices.GetCellServices(this.AtomsServices.TheCell);
                this.cellServices.PhysicalObjectsChanged += this.OnCellPhysicalObjectChanged;
                this.cellServices.CellActiveDevicesChanged += this.OnActiveDevicesChanged;
                // Each controller already in the cell passes through FixBraketestSettings, which
                // may write initial brake test settings.
                cell.DeviceControllers.ForEach(this.FixBraketestSettings);
            }

            var transformationService =
                this.GetService(typeof(ITransformationService)) as ITransformationService;
            if (transformationService != null)
            {
                transformationService.TransformationStarted += this.OnTransformationStarted;
            }

            this.objectStore.Solution.CatalogRemoved += this.OnCatalogRemoved;
        }

        private void OnStartupCompleted(object sender, EventArgs e)
        {
            // Runs once framework startup is complete. It reads the configuration service and
            // hooks solution open and close through lambdas, so the cell, transformation and
            // catalog handlers are attached only when a solution actually opens.
            MadaComponentConfiguration.Initialize(
                this.GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService);
            this.ObjectStore.Solution.SolutionOpened += (o, args) => { this.OnSolutionOpened(); };
            this.ObjectStore.Solution.SolutionClosed += (o, args) => { this.OnSolutionClosed(); };
        }

        private void OnTransformationStarted(object sender, EventArgs e)
        {
            // Each controller's default connections are refreshed independently: a failure is
            // logged as two warnings, and the loop moves on to the next controller.
            foreach (var deviceController in this.AtomsServices.TheCell.DeviceControllers)
            {
                try
                {
                    this.MadaServicesFactory.GetConnectionManager(deviceController)
                        .RefreshDefaultConnections("CodeGenerationPreparation");
                }
                catch (Exception ex)
                {
                    Logger.Warning("Refreshing the default drive connections failed.");
                    Logger.Warning(ex.ToString());
                }
            }
        }

        #endregion
    }
}
