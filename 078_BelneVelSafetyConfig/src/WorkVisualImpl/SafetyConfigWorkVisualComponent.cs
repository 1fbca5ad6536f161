/*
 * Hosts the editor for the safety configuration of the active device controller. It also acts as a
 * service provider, import/export factory, print document source and analyzer source for the rest
 * of the application. Initialize defers setup until the framework reports startup completed. At
 * that point InitComponentEnvironment creates the factory, message loggers and resource accessors
 * and subscribes to solution saving and closing. GetViewModel builds the shared CurrentViewModel
 * through a mediator and attaches its exception and plausibility handlers; CleanViewModel detaches
 * them and disposes it. Opening, printing, saving, code generation and lookups by other components
 * all reuse CurrentViewModel or rebuild it. Because they rely on Factory and the loggers, they
 * need InitComponentEnvironment to have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using Syritia.Components;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Common;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.Tracing;
using BelneVel.Common.ViewModel;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Attributes;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.Interfaces.PrintManager;
using BelneVel.Interfaces.Safety;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.SafetyConfig.Analyzers;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.Descriptions;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.MachineData;
using BelneVel.SafetyConfig.Parameters;
using BelneVel.SafetyConfig.Resources;
using BelneVel.SafetyConfig.SafetyProducts;
using BelneVel.SafetyConfig.ViewModel;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.PlausibilityCheck;
using BelneVel.SafetyConfig.WorkVisualImpl.Print;
using BelneVel.SafetyConfig.WorkVisualImpl.Print.Layout;
using BelneVel.SafetyConfig.WorkVisualImpl.Print.Model.Factories.Decorator;
using BelneVel.SafetyConfig.WorkVisualView;
using BelneVel.WorkVisualCommonUI;

namespace BelneVel.SafetyConfig.WorkVisualImpl
{
    /// <summary>
    /// Represents the safety configuration work visual component.
    /// </summary>
    public class SafetyConfigWorkVisualComponent : WpfEditorComponent<EditorWindow>, IImportExportFactory, ISafetyConfigProvider, IServiceProvider, IPrintableDocumentsProvider, IAnalyzerComponent
    {
        /// <summary>
        /// Serves as the base editor's resource name, the name of the Resources accessor and of
        /// SafetyConfigMessageLog, and the property name that CanResetConfiguration looks for on a
        /// controller.
        /// </summary>
        private const string ResourceNameSafetyConfig = "SafetyConfig";
        /// <summary>
        /// Names both the SafetyConfigWorkVisualMessageLog logger and the WorkVisualResources
        /// accessor.
        /// </summary>
        private const string ResourceNameSafetyConfigWorkVisual = "SafetyConfigWorkVisual";

        /// <summary>
        /// Created once in the constructor and never replaced. It is handed to the data model
        /// factory and the bus configuration service, and it supplies the device description base
        /// directory in GetService.
        /// </summary>
        private readonly ISafetyApplicationEnvironment safetyApplicationEnvironment;

        private IndexedAccess<string> commonResourceStringAccessor;

        /// <summary>
        /// Set in InitComponentEnvironment and returned by GetService for IPlugInSource requests,
        /// so those requests yield null until the environment is initialized.
        /// </summary>
        private BelneVel.CodeGeneration.PlugIn.IPlugInSource extension;

        /// <summary>
        /// Cached builder that GetViewModel reuses when it is already set. The integration test
        /// overload can inject one, and CleanViewModel clears it so the next build creates one for
        /// its own target revision.
        /// </summary>
        private ISafetyPlausibilityEngineBuilder plausiBuilder;

        /// <summary>
        /// Backing field for the lazily created SafetyBusconfigGenerationService property.
        /// </summary>
        private ISafetyBusconfigGenerationService safetyBusconfigGenerationService;

        /// <summary>
        /// Typed as ResourceAccessorBase so UninitializeEnvironment can call Dispose on it
        /// directly; the public property casts incoming values to this type.
        /// </summary>
        private ResourceAccessorBase workVisualResources;

        /// <summary>
        /// Initializes a new instance of the <see cref="SafetyConfigWorkVisualComponent"/> class.
        /// </summary>
        public SafetyConfigWorkVisualComponent()
            : base(ResourceNameSafetyConfig, "WindowSafetyConfig.Icon", new List<string> { "WorkspaceProgramming" }, true)
        {
            // One environment instance is shared by every factory and service this component
            // creates.
            safetyApplicationEnvironment = new SafetyApplicationEnvironmentWorkVisual();
        }

        /// <summary>
        /// Get IProjectAnalyzer implementation
        /// </summary>
        /// <param name="container">Injection container.</param>
        /// <param name="name">Analyzer name.</param>
        /// <returns>IProjectAnalyzer implementation.</returns>
        public IProjectAnalyzer GetAnalyzer(BelneVel.ProjectAnalysis.Ioc.IContainer container, string name)
        {
            // Only this analyzer name is recognised; any other name, including null, ends in the
            // InvalidOperationException below.
            if(name == "CustomerKinematicAnalyzer")
            {
                // The machine data factory comes from the caller's container, not from this
                // component's own GetService.
                var madaServicesFactory = container.Resolve<IMadaServicesFactory>();
                var safetyMachineDataService = new SafetyMachineDataService(madaServicesFactory);

                return new CustomerKinematicAnalyzer(safetyMachineDataService);
            }

            throw new InvalidOperationException(string.Format("Unknown analyzer '{0}' requested!", name));
        }

        /// <summary>
        /// Gets the import export filter.
        /// </summary>
        /// <returns>IEnumerable of IImportExportFilter.</returns>
        public IEnumerable<IImportExportFilter> GetImportExportFilter()
        {
            // Builds a new list on each call, and both filters receive this component as their
            // provider.
            return new List<IImportExportFilter>
                       {
                           new SafetyConfigExportFilter(this),
                           new SafetyConfigImportFilter(this)
                       };
        }

        /// <summary>
        /// Gets the printable documents for specific criteria.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>List of IPrintableDocument.</returns>
        public IEnumerable<IPrintableDocument> GetPrintableDocuments([CanBeNull] IDomainObject context, [CanBeNull] params object[] parameters)
        {
            // Returns null rather than an empty list when the context is not a controller, is not
            // the active one, or runs firmware below 8.2. For example "8.1.5" is below 8.2 and
            // yields null, while "8.2" and "8.2.1" pass. If ActiveController is null,
            // object.Equals is false, so FirmwareVersion is never read.
            var deviceController = context as IDeviceController;
            if (deviceController == null || !object.Equals(deviceController, ActiveController) || new Version(ActiveController.FirmwareVersion) < new Version(8, 2))
            {
                return null;
            }

            try
            {
                // Loads or reuses the view model. A SafetyConfigException is only logged here with
                // the key resolved through the common resource service, while exceptions of any
                // other type propagate to the caller.
                GetViewModel();
            }
            catch(SafetyConfigException exception)
            {
                var serviceProvider = (IServiceProvider)ComponentFramework;
                var commonResources = serviceProvider.GetServiceSafe<ICommonResourceService2>();
                SafetyConfigWorkVisualMessageLog.AddError(SafetyConfigWorkVisual.ErrorOnPrintRequest, commonResources.GetString(exception.Error.MessageKey));
            }
                        
            // The print factories below read the view model, so its state is asserted to be Ok
            // before they are built.
            CurrentViewModel.AssertViewModelState(SafetyConfigState.Ok);

            var layoutfactory = new PrintFlowDocumentFactory(Resources);
            // The controller's firmware version decides which decorator chain of print strategies
            // is used.
            var printlistFactory = CreateVersionSpecificPrintListFactory(new Version(ActiveController.FirmwareVersion), Resources, CurrentViewModel);

            // A single print session is offered, combining the layout factory and the
            // version-specific list factory.
            return new List<IPrintableDocument>
                       {
                           new PrintConfigurationSession(layoutfactory, printlistFactory, Resources)
                       };
        }

        /// <summary>
        /// Create Version specific print list factory
        /// </summary>
        /// <param name="version">Firmware version.</param>
        /// <param name="resources">The resources.</param>
        /// <param name="context">IPrintableDocument view model.</param>
        /// <returns>Version specific print list factory.</returns>
        public static IPrintListFactory CreateVersionSpecificPrintListFactory(Version version, IIndexedResourceAccessor resources, ISafetyConfigBaseVM context)
        {
            // All three arguments are required; each null one is reported by its parameter name.
            if(version == null)
            {
                throw new ArgumentNullException("version");
            }

            if(resources == null)
            {
                throw new ArgumentNullException("resources");
            }

            if(context == null)
            {
                throw new ArgumentNullException("context");
            }

            // Base strategy that the branches below either use directly or wrap in
            // version-specific decorators.
            var printListFactoryStrategy = new Print.Model.Factories.PrintListFactoryStrategy(resources);

            // Firmware 8.2 wraps the base strategy in the 8.2 decorator and uses the plain list
            // factory.
            if(version.Major == 8 && version.Minor == 2)
            {
                var printListFactoryStrategy82 = new Print.Model.Factories.Decorator.PrintListFactoryStrategy82(printListFactoryStrategy, context, resources);
                return new Print.Model.Factories.PrintListFactory(context, printListFactoryStrategy82);
            }
            // Firmware 8.3 uses the undecorated base strategy with the plain list factory.
            if(version.Major == 8 && version.Minor == 3)
            {
                return new Print.Model.Factories.PrintListFactory(context, printListFactoryStrategy);
            }
            // Reached for 8.0, 8.1, 8.4 and 8.5, since 8.2 and 8.3 were handled above. These
            // versions get the 8.5 decorator and the list factory with restricted areas.
            if(version.Major == 8 && version.Minor < 6)
            {
                var printListFactoryStrategy85 = new PrintListFactoryStrategy85(printListFactoryStrategy, resources);
                return new Print.Model.Factories.PrintListFactoryWithRestrictedAreas(context, printListFactoryStrategy85);
            }
            else
            {
                // Every other version, for example 8.6, 9.0 or even 7.9 because its major number
                // is not 8, stacks the 8.6 decorator on the 8.5 one.
                var printListFactoryStrategy85 = new PrintListFactoryStrategy85(printListFactoryStrategy, resources);
                var printListFactoryStrategy86 = new PrintListFactoryStrategy86(printListFactoryStrategy85, resources);
                return new Print.Model.Factories.PrintListFactoryWithRestrictedAreas(context, printListFactoryStrategy86);
            }
        }

        /// <summary>
        /// The Factory.
        /// </summary>
        public IDataModelFactoryWorkVisual Factory { get; private set; }

        /// <summary>
        /// The safety configuration resources.
        /// </summary>
        public IIndexedResourceAccessor Resources { get; private set; }

        /// <summary>
        /// The safety configuration message log.
        /// </summary>
        public IMessageLogger SafetyConfigMessageLog { get; private set; }

        /// <summary>
        /// The safety configuration work visual message log.
        /// </summary>
        public IMessageLogger SafetyConfigWorkVisualMessageLog { get; private set; }

        /// <summary>
        /// The safety configuration work visual resources.
        /// </summary>
        public IIndexedResourceAccessor WorkVisualResources
        {
            // Returns the same object that UninitializeEnvironment disposes through the field.
            get { return workVisualResources; }

            // Null is accepted because casting null succeeds. A non-null accessor that is not a
            // ResourceAccessorBase makes the cast throw InvalidCastException.
            [param: CanBeNull]
            set { workVisualResources = (ResourceAccessorBase)value; }
        }

        /// <summary>
        /// Gets the SafetyBusconfigGenerationService.
        /// This service is responsible for generating the bus configuration for the sunrise controller.
        /// </summary>
        private ISafetyBusconfigGenerationService SafetyBusconfigGenerationService
        {
            get
            {
                // Created on first access only. If GetBusSynchronization throws, the field stays
                // null and the next access tries again.
                if(safetyBusconfigGenerationService == null)
                {
                    safetyBusconfigGenerationService = new SafetyBusconfigGenerationServiceForSunrise(
                        safetyApplicationEnvironment,
                        GetBusSynchronization());
                }
                // The created service is kept for the rest of the component's lifetime; nothing in
                // this class resets it.
                return safetyBusconfigGenerationService;
            }
        }

        /// <summary>
        /// The CurrentViewModel.
        /// </summary>
        public ISafetyConfigWorkVisualVM CurrentViewModel { get; protected set; }

        /// <summary>
        /// Get all commands of the work visual component.
        /// </summary>
        public override IEnumerable Commands
        {
            get
            {
                // Only the base commands that are Command instances are kept, and the reset
                // command is appended with CanResetConfiguration deciding its visibility.
                List<Command> myCommands = base.Commands.OfType<Command>().ToList();

                myCommands.Add(new GlobalSyritiaCommand("SafetyConfig.ResetConfiguration", ResetConfiguration, CanResetConfiguration));

                return myCommands;
            }
        }

        /// <summary>
        /// Gets the caption of the work visual component for Work Visual module browser.
        /// </summary>
        public override string Caption
        {
            get
            {
                // Requires both CurrentViewModel and ActiveController to be set. The caption
                // format comes from the view model's resources and is filled with the controller's
                // display name.
                return string.Format(
                    CultureInfo.CurrentCulture,
                    CurrentViewModel.Resources.Strings["WorkVisualWindowCaption"],
                    ActiveController.DisplayName);
            }
        }

        /// <summary>
        /// Creates the <see cref="IDataModelFactoryWorkVisual">factory</see> for the safety configuration work visual component,
        /// e.g. for the UI of the module Work Visual.
        /// </summary>
        /// <returns>The work visual safety data model factory.</returns>
        protected virtual IDataModelFactoryWorkVisual CreateDataModelFactoryWorkVisual()
        {
            // Virtual so that a subclass can supply a different factory; InitComponentEnvironment
            // calls it once.
            return new DataModelFactoryWorkVisual(Site, safetyApplicationEnvironment);
        }

        /// <summary>
        /// Returns the <see cref="IView"/> of this <see cref="WpfEditorComponent{TView}"/>.
        /// </summary>
        /// <returns>The <see cref="IView"/> of this instance.</returns>
        protected override IView GetView()
        {
            // The view is built around the same view model that GetViewModel keeps in
            // CurrentViewModel.
            return (IView)Factory.CreateMainViewControl((ISafetyConfigWorkVisualVM)GetViewModel());
        }

        /// <summary>
        /// Gets the view model of the editor.
        /// </summary>
        /// <returns>The view model.</returns>
        protected override ViewModelBase GetViewModel()
        {
            // A view model in a non-Ok state is torn down and rebuilt below, while one in the Ok
            // state is returned unchanged without any reload.
            if (CurrentViewModel != null && CurrentViewModel.State != SafetyConfigState.Ok)
            {
                CleanViewModel();
            }

            if (CurrentViewModel == null || CurrentViewModel.State != SafetyConfigState.Ok)
            {
                // The controller change handler is attached for each new build, and CleanViewModel
                // detaches it whenever a session is cleaned up.
                ActiveControllerContext.ValueChanged += OnActiveControllerChanged;
                // Stays false if the mediator reports an existing project, which skips the
                // default-value setup further down.
                bool newDataLoaded = false;

                // This mediator is only used to load or create the project and read the expected
                // revision, and it is disposed at the end of the block. The view model receives a
                // separate mediator in InitSafetyConfig.
                using (var mediator = Factory.CreateMediator(ActiveController))
                {
                    newDataLoaded = mediator.LoadExistingOrCreateNewSafeGridProject();
                    uint targetRevision = mediator.ExpectedSafePlcRevision;
                    // A builder injected by the integration test overload is used as is; otherwise
                    // one is created for the revision the mediator expects.
                    if (plausiBuilder == null)
                    {
                        plausiBuilder = Factory.CreateSafetyPlausibilityEngineBuilder(targetRevision);
                    }

                    // Both message logs are passed in, so the view model writes to the same
                    // loggers this component uses.
                    CurrentViewModel = Factory.CreateWorkVisualViewModel(targetRevision, SafetyConfigMessageLog, SafetyConfigWorkVisualMessageLog, plausiBuilder);
                }

                // The view models need to be able to use the site objects to register at the active language changed event.
                if (((IComponent)CurrentViewModel).Site != Site)
                {
                    ((IComponent)CurrentViewModel).Site = Site;
                }

                // Handlers are attached before InitSafetyConfig, so events raised while it runs
                // already reach OnSafetyConfigException and OnPlausibilityErrors.
                CurrentViewModel.SafetyConfigExceptionEvent += OnSafetyConfigException;
                CurrentViewModel.PlausibilityErrorsEvent += OnPlausibilityErrors;
                CurrentViewModel.InitSafetyConfig(Factory.CreateMediator(ActiveController), Factory.CreateSafetyProductService(ActiveController), Factory.CreateSafetyMachineDataService());

                // Only for newly created data: forced controller values are applied first, then
                // controller defaults, then product values. After that an info message names the
                // controller.
                if (newDataLoaded)
                {
                    CurrentViewModel.ForceControllerSpecificParameterValues();
                    CurrentViewModel.SetControllerSpecificDefaultValues();
                    CurrentViewModel.SetProductSpecificParameterValues();

                    SafetyConfigWorkVisualMessageLog.AddInfo("DefaultSafetyConfigurationCreated", this.ActiveController.DisplayName);
                }
            }

            // The 'as' cast yields null if the view model does not derive from ViewModelBase.
            return CurrentViewModel as ViewModelBase;
        }

        /// <summary>
        /// Closes the session.
        /// </summary>
        public void CloseSession()
        {
            // The editor is closed before the view model is disposed, and the event handlers route
            // unrecoverable errors, controller changes and solution closing through this method.
            CloseEditor();
            CleanViewModel();
        }

        /// <summary>
        /// Gets view model safety configuration for integration tests.
        /// </summary>
        /// <returns>ISafetyConfigWorkVisualVM.</returns>
        public ISafetyConfigWorkVisualVM GetViewModelForIntegrationTests()
        {
            // Follows the same reuse-or-rebuild rules as the editor itself.
            return GetViewModel() as ISafetyConfigWorkVisualVM;
        }

        /// <summary>
        /// Gets view model safety configuration for integration tests.
        /// </summary>
        /// <param name="plausibilityEngineBuilder">Safety plausibilität engine builder.</param>
        /// <returns>ISafetyConfigWorkVisualVM</returns>
        public ISafetyConfigWorkVisualVM GetViewModelForIntegrationTests(ISafetyPlausibilityEngineBuilder plausibilityEngineBuilder)
        {
            // The injected builder only takes effect when GetViewModel builds from a null view
            // model. For a view model in a non-Ok state, CleanViewModel runs first and sets this
            // field back to null.
            plausiBuilder = plausibilityEngineBuilder;
            return GetViewModel() as ISafetyConfigWorkVisualVM;
        }

        /// <summary>
        /// Gets the safety configuration of specific device controller for external components.
        /// </summary>
        /// <param name="deviceController">Device controller.</param>
        /// <returns>ISafetyConfigDataAccess.</returns>
        public ISafetyConfigDataAccess GetSafetyConfiguration(IDeviceController deviceController)
        {
            // Null is rejected before any lookup is made.
            if(deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }

            // The current view model is returned for its own controller whatever its state.
            if(CurrentViewModel != null && object.Equals(deviceController, CurrentViewModel.DeviceController))
            {
                return CurrentViewModel;
            }

            // Controllers that cannot hold a safety configuration yield null.
            if(!Factory.CanContainSafetyConfig(deviceController))
            {
                return null;
            }

            ISafetyConfigMediator mediator = Factory.CreateMediator(deviceController);
            ISafetyProductService safetyProductService = Factory.CreateSafetyProductService(deviceController);
            ISafetyMachineDataService safetyMachineDataService = Factory.CreateSafetyMachineDataService();

            // Checked before LoadExistingOrCreateNewSafeGridProject, so a controller without a
            // stored project yields null instead of getting a new project.
            if(!mediator.ExistsProjectInObjectStore)
            {
                return null;
            }

            // For the active controller with no session yet, a normal session is built and
            // returned, so the caller gets the shared view model.
            if (CurrentViewModel == null && object.Equals(this.ActiveController, deviceController))
            {
                GetViewModel();
                return CurrentViewModel;
            }

            // A loaded current view model is disconnected while another controller's project is
            // loaded. Reload in the finally block restores it even when loading throws.
            bool wasConnectedBeforeReload = false;
            if (CurrentViewModel != null && CurrentViewModel.State == SafetyConfigState.Ok)
            {
                wasConnectedBeforeReload = true;
                CurrentViewModel.DisconnectFromProject(false);
            }

            try
            {
                mediator.LoadExistingOrCreateNewSafeGridProject();
                uint expectedSafePlcRevision = mediator.ExpectedSafePlcRevision;
                // This local builder hides the field, so the cached builder of the editing session
                // is left alone.
                ISafetyPlausibilityEngineBuilder plausiBuilder = Factory.CreateSafetyPlausibilityEngineBuilder(expectedSafePlcRevision);
                ISafetyConfigWorkVisualVM viewModel = Factory.CreateWorkVisualViewModel(expectedSafePlcRevision, this.SafetyConfigMessageLog, this.SafetyConfigWorkVisualMessageLog, plausiBuilder);
                
                viewModel.InitSafetyConfig(mediator, safetyProductService, safetyMachineDataService);
                
                // The returned view model is disconnected with argument true before being handed
                // out, whereas the current session is disconnected with false above.
                viewModel.DisconnectFromProject(true);
                
                return viewModel;
            }
            finally
            {
                // Only a session that was in the Ok state before the load is reloaded.
                if (wasConnectedBeforeReload)
                {
                    CurrentViewModel.Reload();
                }
            }
        }

        /// <summary>
        /// Gets the requested service.
        /// </summary>
        /// <param name="serviceType">A type that specifies the service.</param>
        /// <returns>A service, if request was fulfilled, else null.</returns>
        public object GetService([CanBeNull] Type serviceType)
        {
            // Matching uses exact type equality, so a request for a derived or related type falls
            // through to the base. A null serviceType matches none of these checks.
            if(typeof(ISafetyConfigProvider) == serviceType)
            {
                return this;
            }

            if(typeof(IDeviceDescriptionRepository) == serviceType)
            {
                // The repository comes from a cache keyed by the environment's description
                // directory and the current UI culture.
                return DeviceDescriptionRepositoryCache.GetCachedRepository(
                    safetyApplicationEnvironment.DeviceDescriptionBaseDirectory,
                    CultureInfo.CurrentUICulture);
            }

            if(typeof(ISafetyBusconfigGenerationService) == serviceType)
            {
                // Goes through the lazy property, so the first request also resolves the bus
                // synchronization service from the site.
                return SafetyBusconfigGenerationService;
            }

            if(typeof(BelneVel.CodeGeneration.PlugIn.IPlugInSource) == serviceType)
            {
                // Null until InitComponentEnvironment has run.
                return extension;
            }

            return base.GetService(serviceType);
        }

        /// <summary>
        /// Initializes the safety configuration environment.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public void InitComponentEnvironment()
        {
            // Factory is created first because the view model, the mediators and the resource
            // lookups all depend on it.
            Factory = CreateDataModelFactoryWorkVisual();

            extension = new SafetyExtensionWorkVisual(this);

            // The two loggers share the "General" category name and differ only in their resource
            // name.
            SafetyConfigWorkVisualMessageLog = new MessageLogger("General", ResourceNameSafetyConfigWorkVisual);
            SafetyConfigMessageLog = new MessageLogger("General", ResourceNameSafetyConfig);

            // From here on, saving the solution runs the plausibility check and save in
            // OnSolutionSaving, and closing it ends the session.
            ObjectStore.Solution.SolutionSaving += OnSolutionSaving;
            ObjectStore.Solution.SolutionClosed += OnSolutionClosed;

            // Both accessors are built from this component, one per resource name.
            WorkVisualResources = new FrameworkResourceAccessor(this, ResourceNameSafetyConfigWorkVisual);
            Resources = new FrameworkResourceAccessor(this, ResourceNameSafetyConfig);
        }

        /// <summary>
        /// Initializes certain wpf things during IDE startup.
        /// </summary>
        [ExcludeFromAutomaticTest]
        public override void Initialize()
        {
            // Environment setup waits for framework startup to complete, and the environment is
            // released when the framework terminates.
            ComponentFramework.StartupCompleted += OnComponentFrameworkStartupCompleted;
            ComponentFramework.Terminated += OnComponentFrameworkTerminated;
        }

        /// <summary>
        /// Releases the resource accessors of the safety configuration.
        /// </summary>
        public void UninitializeEnvironment()
        {
            // The property is checked, but the field is disposed; both refer to the same object.
            if (null != WorkVisualResources)
            {
                workVisualResources.Dispose();
                WorkVisualResources = null;
            }

            // Resources is disposed and cleared only if it implements IDisposable; otherwise it
            // stays set.
            var disposable = Resources as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
                Resources = null;
            }
        }

        /// <summary>
        /// Opens the safety configuration work visual editor.
        /// </summary>
        public override void Open()
        {
            // The bracket wraps the whole opening, including the early returns.
            using (SCHelpers.CreateBracket("Open safety config"))
            {
                // Without an active controller, an error is logged and nothing is opened; no
                // exception is thrown.
                if (ActiveController == null)
                {
                    SafetyConfigWorkVisualMessageLog.AddError("ControllerMustBeActivated");
                    return;
                }

                // Firmware above 8.2 requires at least one kinematic machine marked as robot. For
                // example 8.3 or 9.0 without a robot is refused, while 8.2 or 8.1 opens without
                // one.
                var version = new Version(ActiveController.FirmwareVersion);
                if ((version.Major > 8 || (version.Major == 8 && version.Minor > 2)) && !ActiveController.ActiveDevices.OfType<IKinematicMachine>().Any(r => r.IsRobot))
                {
                    SafetyConfigWorkVisualMessageLog.AddError("ActiveControllerMustHaveLeastOneKinematicMachine");
                    return;
                }

                try
                {
                    // Both flags are captured before base.Open, so the plausibility pass below
                    // runs only when the session was not both loaded and shown already.
                    bool wasLoaded = CurrentViewModel != null && CurrentViewModel.State == SafetyConfigState.Ok;
                    bool wasOpen = IsEditorOpen;

                    base.Open();

                    if (!wasLoaded || !wasOpen)
                    {
                        if (CurrentViewModel != null)
                        {
                            // With no plausibility results the method returns; otherwise option
                            // consistency is resolved and messages are shown.
                            var pr = CurrentViewModel.TryResolvePlausibilityErrors(false, string.Empty, string.Empty);
                            if (!pr.Any())
                            {
                                return;
                            }
                            ResolveOptionConsistencyErrorsAndDisplayMessages(pr);
                        }
                    }
                }
                catch (SafetyConfigException e)
                {
                    // Only SafetyConfigException is handled here: it is traced, logged and the
                    // session closed. Other exception types propagate.
                    SCHelpers.Trace.WriteException(e, true);
                    SafetyConfigWorkVisualMessageLog.AddError(e);

                    CloseSession();
                }
            }
        }

        /// <summary>
        /// Creates the atoms element access for the device controller.
        /// </summary>
        /// <param name="deviceController">Device controller.</param>
        /// <returns>AtomsElementAccess.</returns>
        internal virtual AtomsElementAccess CreateAtomsElementAccess(IDeviceController deviceController)
        {
            // The request passes through this class's GetService, which forwards this type to the
            // base provider. If no factory is found, ServiceNotFoundException is thrown.
            IMadaServicesFactory madaServicesFactory = GetService(typeof(IMadaServicesFactory)) as IMadaServicesFactory;
            if(madaServicesFactory == null)
            {
                throw new ServiceNotFoundException("IMadaServicesFactory");
            }

            return new AtomsElementAccess(madaServicesFactory.GetMadaServices(deviceController), deviceController);
        }

        /// <summary>
        /// Creates safety configuration resetter services.
        /// </summary>
        /// <returns>ISafetyConfigResetter implementation.</returns>
        internal virtual ISafetyConfigResetter CreateSafetyConfigResetter()
        {
            // Virtual so that a subclass can substitute its own resetter.
            return new SafetyConfigResetter();
        }

        /// <summary>
        /// Gets ViewModel for code generation.
        /// </summary>
        /// <returns>ISafetyConfigBaseVM.</returns>
        internal ISafetyConfigBaseVM GetViewModelForCodeGeneration()
        {
            // A view model in the Ok state is reused. A view model in any other state closes the
            // session, editor included, before a fresh one is built.
            if (CurrentViewModel != null && CurrentViewModel.State == SafetyConfigState.Ok)
            {
                return CurrentViewModel;
            }

            if (CurrentViewModel != null)
            {
                CloseSession();
            }

            return (ISafetyConfigBaseVM)GetViewModel();
        }

        /// <summary>
        /// Prepare for code generation.
        /// </summary>
        internal void PrepareForCodeGeneration()
        {
            // Without a session there is nothing to prepare.
            if (CurrentViewModel == null)
            {
                return;
            }

            IAtomsServices atomServices = GetService(typeof(IAtomsServices)) as IAtomsServices;
            // Avoid issues of robot code after controller switch => close editor session
            if (atomServices == null || atomServices.TheCell.DeviceControllers.Count > 1)
            {
                // Applies when the services are missing or the cell has more than one controller.
                CloseSession();
            }
            else
            {
                // With a single controller the view model is kept only while the editor is open.
                if (!IsEditorOpen)
                {
                    CleanViewModel();
                }
            }
        }

        /// <summary>
        /// Determines whether the reset command is available.
        /// This command is available if the context is a device controller.
        /// </summary>
        /// <param name="context">Command context.</param>
        /// <param name="parameters">Additional command parameters.</param>
        /// <returns>CommandStates.Enabled if the safety configuration can be reseted, else CommandStates.Hidden.</returns>
        private CommandStates CanResetConfiguration(object context, params object[] parameters)
        {
            // The context argument is not used; the current single selection is checked instead.
            object ctx = UiFramework.GetSingleSelectedObject();
            IDeviceController deviceController = parameters[0] as IDeviceController;
            if (ctx == null || deviceController == null)
            {
                return CommandStates.Hidden;
            }

            // Enabled only when the controller carries a property with the safety configuration
            // resource name; otherwise the command is hidden rather than disabled.
            if (deviceController.ContainsProperty(ResourceNameSafetyConfig))
            {
                return CommandStates.Enabled;
            }

            return CommandStates.Hidden;
        }

        /// <summary>
        /// Removes providers and cleans up the current view model.
        /// </summary>
        private void CleanViewModel()
        {
            // Removing a handler that was never attached does nothing, so this is harmless when no
            // session was built.
            ActiveControllerContext.ValueChanged -= OnActiveControllerChanged;

            if (CurrentViewModel != null)
            {
                CurrentViewModel.SafetyConfigExceptionEvent -= OnSafetyConfigException;
                CurrentViewModel.PlausibilityErrorsEvent -= OnPlausibilityErrors;

                // The event handlers are removed before Dispose, so events raised during disposal
                // no longer reach this component.
                CurrentViewModel.Dispose();
                CurrentViewModel = null;
            }

            // Clearing the builder makes the next GetViewModel create one for its own target
            // revision.
            plausiBuilder = null;
        }

        /// <summary>
        /// Display list of plausibility errors.
        /// </summary>
        /// <param name="plausibilityResults">The plausibility results.</param>
        private void DisplayPlausibilityErrors(IList<IPlausibilityResult> plausibilityResults)
        {
            // Only the messages of the results are passed on, logged through the general safety
            // log.
            CurrentViewModel.DisplayWarnings(SafetyConfigMessageLog, plausibilityResults.Select(pr => pr.Message).ToList());
        }

        /// <summary>
        /// Display the summary messages.
        /// </summary>
        /// <param name="plausibilityResults">The plausibility results.</param>
        private void DisplaySummaryMessages(IList<IPlausibilityResult> plausibilityResults)
        {
            // The summary type picks the log level: information and warning map directly, and
            // every other type is logged as an error. Each level receives the controller's display
            // name.
            var plausibilityErrorSummary = new PlausibilityErrorSummary(plausibilityResults, true);
            switch (plausibilityErrorSummary.SummaryType)
            {
                case SummaryType.Information:
                    SafetyConfigWorkVisualMessageLog.AddInfo(plausibilityErrorSummary.MessageKey, CurrentViewModel.DeviceController.DisplayName);
                    break;
                case SummaryType.Warning:
                    SafetyConfigWorkVisualMessageLog.AddWarning(plausibilityErrorSummary.MessageKey, CurrentViewModel.DeviceController.DisplayName);
                    break;
                default:
                    SafetyConfigWorkVisualMessageLog.AddError(plausibilityErrorSummary.MessageKey, CurrentViewModel.DeviceController.DisplayName);
                    break;
            }
        }

        /// <summary>
        /// Gets BusSynchronization.
        /// </summary>
        /// <returns>Bus synchronization object.</returns>
        private IBusSynchronization GetBusSynchronization()
        {
            // Resolved from the site directly, not through this component's GetService.
            var busSynchronization = Site.GetService(typeof(IBusSynchronization)) as IBusSynchronization;
            if(busSynchronization == null)
            {
                throw new ServiceNotFoundException("busSynchronization");
            }

            return busSynchronization;
        }

        /// <summary>
        /// Called when the a new device controller was selected and the context has changed.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="args">The event data.</param>
        private void OnActiveControllerChanged(object sender, ContextValueChangedEventArgs args)
        {
            // Any change of the active controller ends the current session.
            CloseSession();
        }

        /// <summary>
        /// Initializes the safety configuration.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnComponentFrameworkStartupCompleted(object sender, EventArgs e)
        {
            InitComponentEnvironment();
        }

        /// <summary>
        /// Uninitializes the safety configuration environment.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnComponentFrameworkTerminated(object sender, EventArgs e)
        {
            UninitializeEnvironment();
        }

        /// <summary>
        /// Called when plausibility errors were detected.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event data.</param>
        private void OnPlausibilityErrors(object sender, EventArgs<IList<IPlausibilityResult>> e)
        {
            // Null events, null values and empty result lists are ignored.
            if (e == null || e.Value == null || !e.Value.Any())
            {
                return;
            }
            var plausibilityResults = e.Value;

            // A list copy is taken because DisplayPlausibilityErrors expects an IList.
            DisplayPlausibilityErrors(plausibilityResults.ToList());
        }

        /// <summary>
        /// Called when an safety config exception was thrown.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="args">The event data.</param>
        private void OnSafetyConfigException(object sender, EventArgs<SafetyConfigException> args)
        {
            // Message details take precedence: each one is logged as a warning under a fixed key.
            // Only without them is the exception itself logged as an error, and if it has neither,
            // nothing is logged.
            if (args.Value.MessageInfos != null && args.Value.MessageInfos.Count > 0)
            {
                foreach (MessageInfo messageInfo in args.Value.MessageInfos)
                {
                    SafetyConfigWorkVisualMessageLog.AddWarning("SafetyConfigLoadMadaWrongParameters", messageInfo.Message);
                }
            }
            else if (args.Value.Error != null)
            {
                SafetyConfigWorkVisualMessageLog.AddError(args.Value);
            }

            bool unrecoverableException;
            // The listed types leave the session open; any other type closes it. For example, a
            // failure wrapped as Save in OnSolutionSaving keeps the editor running.
            switch (args.Value.ExceptionType)
            {
                case SafetyConfigExceptionType.CloseSession:
                case SafetyConfigExceptionType.WhenParentChanged:
                case SafetyConfigExceptionType.ExchangeProductStructureModuleRmm:
                case SafetyConfigExceptionType.ExchangeProductStructureModuleCcu:
                case SafetyConfigExceptionType.ExchangeProductStructureModuleRodi:
                case SafetyConfigExceptionType.SetPmCapping:
                case SafetyConfigExceptionType.SetControllerSpecificDefaults:
                case SafetyConfigExceptionType.Save:
                    {
                        unrecoverableException = false;
                        break;
                    }
                default:
                    {
                        unrecoverableException = true;
                        break;
                    }
            }

            if (unrecoverableException)
            {
                this.CloseSession();
            }
        }

        /// <summary>
        /// Called when the application closes the solution.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event args.</param>
        private void OnSolutionClosed(object sender, EventArgs e)
        {
            // Closing the solution always ends the session, whatever its state.
            CloseSession();
        }

        /// <summary>
        /// Called when the application saves the solution.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event data.</param>
        private void OnSolutionSaving(object sender, CancelEventArgs e)
        {
            // The performance bracket covers the check, the save and the error handling.
            using (TraceSourceFactory.GetSource("Test").OpenPerformanceLogBracket("Saving safety configuration in object store."))
            {
                // Without a view model in the Ok state there is nothing to save.
                if (CurrentViewModel == null || CurrentViewModel.State != SafetyConfigState.Ok)
                {
                    return;
                }

                try
                {
                    // Any result of type Error blocks the save. Otherwise option consistency is
                    // resolved first, and the view model is saved only if its values changed.
                    IList<IPlausibilityResult> pr = CurrentViewModel.TryResolvePlausibilityErrors(false, string.Empty, string.Empty);
                    if (pr.Any())
                    {
                        if (pr.Any(pr2 => pr2.Type == PlausibilityType.Error))
                        {
                            this.DisplayPlausibilityErrors(pr);

                            SafetyConfigWorkVisualMessageLog.AddError("PlausibilityErrorOnSaving", CurrentViewModel.DeviceController.DisplayName);
                            // The solution is kept dirty and the save is cancelled, so the
                            // configuration still counts as unsaved.
                            this.ObjectStore.Solution.IsDirty = true;
                            e.Cancel = true;
                            return;
                        }
                        else
                        {
                            this.ResolveOptionConsistencyErrorsAndDisplayMessages(pr);
                        }
                    }

                    if (CurrentViewModel.ValuesChanged)
                    {
                        CurrentViewModel.Save();
                    }
                }
                catch (Exception exc)
                {
                    // Any failure is wrapped as a Save exception. That type keeps the session
                    // open, and in this path the save event is not cancelled.
                    SafetyConfigException safetyConfigException = new SafetyConfigException(SafetyConfigExceptionType.Save, exc);
                    SCHelpers.Trace.WriteException(safetyConfigException, true);
                    this.OnSafetyConfigException(this, new EventArgs<SafetyConfigException>(safetyConfigException));
                }
            }
        }

        /// <summary>
        /// Resets safety configuration for selected controller.
        /// </summary>
        /// <param name="context">Command context.</param>
        /// <param name="parameters">Additional command parameter.</param>
        private void ResetConfiguration(object context, params object[] parameters)
        {
            // Takes the first controller among the parameters, unlike CanResetConfiguration, which
            // reads only the first parameter.
            IDeviceController deviceController = parameters.OfType<IDeviceController>().FirstOrDefault();

            if (deviceController != null)
            {
                if (!UserAgrees(deviceController))
                {
                    return;
                }

                // An open editing session is closed before the resetter changes the controller's
                // data.
                if (IsEditorOpen)
                {
                    CloseSession();
                }

                ISafetyConfigResetter safetyConfigurationResetter = CreateSafetyConfigResetter();
                IAtomsElementAccess atomsElements = CreateAtomsElementAccess(deviceController);
                // Drive numbers are reset first, then the safety tool.
                safetyConfigurationResetter.ResetAllUsedDriveNumbers(atomsElements, deviceController);
                safetyConfigurationResetter.ResetSafetyTool(deviceController);
            }
        }

        /// <summary>
        /// Resolves option consistency errors.
        /// </summary>
        /// <param name="plausibilityResults">The plausibility results.</param>
        private void ResolveOptionConsistencyErrors(IList<IPlausibilityResult> plausibilityResults)
        {
            // Nothing happens unless some results are of type OptionConsistency.
            var optionConsistencyResults = plausibilityResults.Where(m => m.Type == PlausibilityType.OptionConsistency).ToList();
            if (optionConsistencyResults.Any())
            {
                if (this.IsEditorOpen)
                {
                    // The warning dialog appears only while the editor is open; the rest of the
                    // resolution runs either way.
                    ShowOptionConsistencyWarnung();
                }

                CurrentViewModel.SetProductSpecificParameterValues();

                foreach (IPlausibilityResult pr in optionConsistencyResults)
                {
                    // Only the option consistency results are marked resolved, inside the list the
                    // caller passed in.
                    pr.State = PlausibilityState.Resolved;
                }

                // A fresh plausibility check confirms the result: remaining option consistency
                // findings are logged as an error, and otherwise an info message is logged. Both
                // name the controller and the installed safety option.
                if (CurrentViewModel.CheckPlausibility(false, string.Empty, string.Empty).Any(pr => pr.Type == PlausibilityType.OptionConsistency))
                {
                    SafetyConfigWorkVisualMessageLog.AddError("OptionConsistencyPlausibilityErrorAfterResolvingIt", CurrentViewModel.DeviceController.DisplayName, CurrentViewModel.SafetyOptionInstalled);
                }
                else
                {
                    SafetyConfigWorkVisualMessageLog.AddInfo("SafetyOptionConsistencyResult", CurrentViewModel.DeviceController.DisplayName, CurrentViewModel.SafetyOptionInstalled);
                }
            }
        }

        /// <summary>
        /// Resolves the option consistency errors and display messages.
        /// </summary>
        /// <param name="plausibilityResults">The plausibility results.</param>
        private void ResolveOptionConsistencyErrorsAndDisplayMessages(IList<IPlausibilityResult> plausibilityResults)
        {
            // Resolution runs first, so the displayed errors and the summary see the option
            // consistency entries already marked resolved.
            this.ResolveOptionConsistencyErrors(plausibilityResults);
            this.DisplayPlausibilityErrors(plausibilityResults);
            this.DisplaySummaryMessages(plausibilityResults);
        }

        /// <summary>
        /// Shows the optionconsistency warnung.
        /// </summary>
        private void ShowOptionConsistencyWarnung()
        {
            // A WPF message box whose text is filled with the installed safety option.
            System.Windows.MessageBox.Show(
                string.Format(this.CurrentViewModel.Resources.Strings["SafetyOptionConsistencyQuestion"], CurrentViewModel.SafetyOptionInstalled),
                this.CurrentViewModel.Resources.Strings["SafetyOptionConsistencyCaption"],
                System.Windows.MessageBoxButton.OK,
                System.Windows.MessageBoxImage.Warning);
        }

        /// <summary>
        /// Determines whether user agrees to reset safety configuration.
        /// </summary>
        /// <param name="deviceController">Device controller.</param>
        /// <returns>True if user agrees or false if not.</returns>
        private bool UserAgrees(IDeviceController deviceController)
        {
            // Only a Yes answer counts as agreement; the dialog is parented to the application's
            // main window and names the controller.
            return MessageBox.Show(
                TheApplication.MainUIParent,
                string.Format(Resources.Strings["AskToDeleteConfigurationData"], deviceController.DisplayName),
                Application.ProductName,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes;
        }
    }
}
