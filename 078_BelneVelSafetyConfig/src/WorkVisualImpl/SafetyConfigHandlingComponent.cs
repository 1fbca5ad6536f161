/*
 * Manages safety-configuration editing for device controllers. It keeps one view model per
 * controller and one editor window per controller, both keyed by the controller's object
 * identifier. Opening a configuration goes from OpenSafetyConfig to LoadEditorComponent, then to
 * GetOrCreateViewModel and CreateViewModel. Events raised by a view model are routed to handlers
 * that write to the message logs. Saving the solution runs SaveViewModel on every cached view
 * model and can cancel the save, while closing the solution or an unaccepted SafetyConfigException
 * disposes everything. Initialize only subscribes to StartupCompleted, so the loggers, factory and
 * solution handlers set up in InitComponentEnvironment exist only after startup finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.Safety;
using BelneVel.Common.ResourceAccess;
using BelneVel.CoreUtil.Attributes;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.Interfaces.PrintManager;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.Descriptions;
using BelneVel.SafetyConfig.MachineData;
using BelneVel.SafetyConfig.Parameters;
using BelneVel.SafetyConfig.Analyzers;
using BelneVel.SafetyConfig.Resources;
using BelneVel.SafetyConfig.ViewModel;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.PlausibilityCheck;
using BelneVel.SafetyConfig.WorkVisualImpl.Print;
using BelneVel.SafetyConfig.WorkVisualImpl.Print.Layout;
using BelneVel.SafetyConfig.WorkVisualView;
using BelneVel.WorkVisualCommonUI;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.CodeGeneration.PlugIn;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.SafetyProducts;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.ProjectAnalysis.Ioc;
using BelneVel.Common.ViewModel;

namespace BelneVel.SafetyConfig.WorkVisualImpl
{
  public partial class SafetyConfigHandlingComponent : WpfEditorComponent<EditorWindow>, IImportExportFactory, ISafetyConfigProvider, IServiceProvider, IAnalyzerComponent, IPrintableDocumentsProvider
  {
    /// <summary>
    /// Command list built on the first read of Commands and reused afterwards.
    /// </summary>
    private IEnumerable commands;
    private IPlugInSource extension;
    private Syritia.ObjectStore.IObjectStore objectStore;
    /// <summary>
    /// Plausibility engine builder shared by every view model created until CleanupViewModels
    /// resets it. CreateViewModel builds it from the expected safe PLC revision of the first view
    /// model that needs it, unless GetViewModelForIntegrationTests injected one first.
    /// </summary>
    private ISafetyPlausibilityEngineBuilder plausiBuilder;
    private ISafetyApplicationEnvironment safetyApplicationEnvironment;
    /// <summary>
    /// Created on the first GetService request for this service type, then reused.
    /// </summary>
    private ISafetyBusconfigGenerationService safetyBusconfigGenerationService;
    private ISafetyMachineDataService safetyMachineDataService;
    private IndexedAccess<string> commonResourceStringAccessor;
    private ResourceAccessorBase workVisualResources;
    private ISafetyConfigWorkVisualVM viewModel;
    /// <summary>
    /// Explicit cell; while null, TheCell resolves the cell through the atoms service on every
    /// read.
    /// </summary>
    private Atoms.ICell theCell;
    private IDeviceController selectedController;
    /// <summary>
    /// View models keyed by GetObjectIdentifer. A value can be null when CreateViewModel finds that
    /// the controller cannot hold a safety configuration, so every loop over this dictionary checks
    /// for null.
    /// </summary>
    private readonly IDictionary<string, ISafetyConfigWorkVisualVM> createdViewModels = new Dictionary<string, ISafetyConfigWorkVisualVM>(5);
    /// <summary>
    /// Editor windows keyed the same way as createdViewModels. Entries are removed by
    /// OnEditorClosed, CloseSafetyConfigEditorOfDevice and CleanupViewModels.
    /// </summary>
    private readonly IDictionary<string, SafetyEditorWindow> openedEditors = new Dictionary<string, SafetyEditorWindow>(5);

    public SafetyConfigHandlingComponent()
      : base("SafetyConfig", "WindowSafetyConfig.Icon", new List<string>() { "WorkspaceProgramming" }, true)
    {
      // Assigned here as well as in InitComponentEnvironment, so GetService can answer device
      // description requests before startup completes.
      this.safetyApplicationEnvironment = new SafetyApplicationEnvironmentWorkVisual();
    }

    /// <summary>
    /// Resolves one analyzer name only; any other name, including null, reaches the default branch
    /// and throws InvalidOperationException.
    /// </summary>
    public IProjectAnalyzer GetAnalyzer(BelneVel.ProjectAnalysis.Ioc.IContainer container, string name)
    {
      switch (name)
      {
        case "CustomerKinematicAnalyzer":
          return new CustomerKinematicAnalyzer(new BelneVel.SafetyConfig.MachineData.SafetyMachineDataService(container.Resolve<IMadaServicesFactory>()));
        default:
          throw new InvalidOperationException("Unknown analyzer '" + name + "' requested!");
      }
    }

    /// <summary>
    /// Both filters receive this component and reach the safety configuration through it.
    /// </summary>
    public IEnumerable<IImportExportFilter> GetImportExportFilter()
    {
      return new List<IImportExportFilter>()
      {
        new SafetyConfigExportFilter(this),
        new SafetyConfigImportFilter(this)
      };
    }

    /// <summary>
    /// Returns null rather than an empty list in several cases: the context is not a controller,
    /// the firmware is below 8.2, no view model exists, or a SafetyConfigException occurs. For
    /// example, firmware "8.1" compares below Version(8, 2) and returns null, while "8.2" compares
    /// equal and continues.
    /// </summary>
    public IEnumerable<IPrintableDocument> GetPrintableDocuments([CanBeNull] IDomainObject context, [CanBeNull] params object[] parameters)
    {
      IDeviceController deviceController = context as IDeviceController;
      if (deviceController == null || new Version(deviceController.FirmwareVersion) < new Version(8, 2))
        return null;
      try
      {
        ISafetyConfigWorkVisualVM controllerViewModel = this.GetOrCreateViewModel(deviceController);
        if (controllerViewModel == null)
          return null;
        // Any SafetyConfigException raised from here to the end of the try block is caught below,
        // logged, and turned into a null result.
        controllerViewModel.AssertViewModelState(SafetyConfigState.Ok);
        FrameworkResourceAccessor framework = new FrameworkResourceAccessor(this, "SafetyConfig");
        PrintFlowDocumentFactory flowDocumentFactory = new PrintFlowDocumentFactory(framework);
        // The print list layout is chosen by the controller's firmware version, parsed again from
        // the same string that was checked above.
        IPrintListFactory printListFactory = PrintListFactoryCreator.CreateVersionSpecificPrintListFactory(new Version(deviceController.FirmwareVersion), framework, controllerViewModel);
        return new List<IPrintableDocument>()
        {
          new PrintConfigurationSession(flowDocumentFactory, printListFactory, framework)
        };
      }
      catch (SafetyConfigException ex)
      {
        // The exception's message key is localized through the common resource service before
        // being written into the print error entry.
        ICommonResourceService2 commonResourceService = AtomModelExtensions.GetServiceSafe<ICommonResourceService2>(this.ComponentFramework);
        this.WorkVisualMessageLog.AddError(SafetyConfigWorkVisual.ErrorOnPrintRequest, new object[1]
        {
          commonResourceService.GetString(ex.Error.MessageKey)
        });
        return null;
      }
    }

    public ISafetyConfigDataAccess GetSafetyConfiguration(IDeviceController deviceController)
    {
      // Returns the per-controller view model, creating it when needed. The result can be null for
      // a controller that cannot contain a safety configuration.
      if (this.CurrentViewModel == null)
        this.GetViewModel();
      return this.GetOrCreateViewModel(deviceController);
    }

    public ISafetyConfigDescriptor GetSafetyConfigDescriptor(IDeviceController deviceController)
    {
      return this.GetOrCreateViewModel(deviceController);
    }

    /// <summary>
    /// Answers four service types itself and passes every other type to the base component.
    /// </summary>
    public object GetService(Type serviceType)
    {
      if (typeof (ISafetyConfigProvider) == serviceType)
        return this;
      // The repository comes from a cache keyed by the environment's description directory and the
      // current UI culture.
      if (typeof (IDeviceDescriptionRepository) == serviceType)
        return DeviceDescriptionRepositoryCache.GetCachedRepository(this.safetyApplicationEnvironment.DeviceDescriptionBaseDirectory, CultureInfo.CurrentUICulture);
      // Built on the first request; GetBusSynchronization throws if the site lacks that service,
      // which leaves the field null so the next request tries again.
      if (typeof (ISafetyBusconfigGenerationService) == serviceType)
        return (object) this.safetyBusconfigGenerationService ?? (this.safetyBusconfigGenerationService = this.InitializeSafetyBusconfigGenerationServiceForSunrise());
      // Stays null until InitComponentEnvironment has run.
      if (typeof (IPlugInSource) == serviceType)
        return this.extension;
      return base.GetService(serviceType);
    }

    public Atoms.ICell TheCell
    {
      get
      {
        return this.theCell ?? AtomModelExtensions.GetServiceSafe<AtomsServicesInterfaces.IAtomsServices>(this.GetService(typeof (Syritia.Components.ISyritiaComponentFramework)) as IServiceProvider).TheCell;
      }
      protected set
      {
        this.theCell = value;
      }
    }

    public override IEnumerable Commands
    {
      get
      {
        return this.commands ?? (this.commands =this.InitializeCommands());
      }
    }

    public IMessageLogger CommonMessageLog { get; protected set; }

    public ISafetyConfigWorkVisualVM CurrentViewModel
    {
      get
      {
        return this.viewModel;
      }
      protected set
      {
        // Also registers the new value under the selected controller, but only when that
        // controller has no entry yet, so an existing cached view model is never replaced here.
        this.viewModel = value;
        if (this.selectedController != null && !this.createdViewModels.ContainsKey(this.selectedController.GetObjectIdentifer()))
          this.createdViewModels.Add(this.selectedController.GetObjectIdentifer(), this.viewModel);
      }
    }

    public override bool IsEditorOpen
    {
      get
      {
        // True when any tracked editor frame is visible; tracked but hidden editors do not count.
        return this.openedEditors.Values.Any<SafetyEditorWindow>((Func<SafetyEditorWindow, bool>) (editor => editor.EditorFrame.Visible));
      }
    }

    public Syritia.ObjectStore.IObjectStore ObjectStore
    {
      get
      {
        return this.objectStore ?? (this.objectStore = this.GetService(typeof (Syritia.ObjectStore.IObjectStore)) as Syritia.ObjectStore.IObjectStore);
      }
    }

    public IDataModelFactoryWorkVisual WorkVisualFactory { get; set; }

    public IMessageLogger WorkVisualMessageLog { get; protected set; }

    public override string Caption
    {
      get
      {
        // Requires both CurrentViewModel and SelectedController to be set; the resource string is
        // a format taking the controller's display name.
        return string.Format(CultureInfo.CurrentCulture, this.CurrentViewModel.Resources.Strings["WorkVisualWindowCaption"], this.SelectedController.DisplayName);
      }
    }

    public IDeviceController SelectedController
    {
      get
      {
        // With nothing selected, falls back to the cell's first device controller.
        if (this.selectedController == null && this.TheCell.DeviceControllers[0] != null)
          this.selectedController = this.TheCell.DeviceControllers[0];
        return this.selectedController;
      }
      set
      {
        this.selectedController = value;
      }
    }

    /// <summary>
    /// Closes all editors, then disconnects, unsubscribes and disposes every cached view model and
    /// empties both dictionaries.
    /// </summary>
    public void CleanupViewModels()
    {
      // Iterates over a copy because closing an editor can raise EditorClosed, whose handler
      // removes entries from openedEditors; removing while enumerating the live dictionary would
      // throw.
      foreach (SafetyEditorWindow safetyEditorWindow in this.openedEditors.Values.ToList<SafetyEditorWindow>())
        safetyEditorWindow.CloseWpfEditor();
      foreach (KeyValuePair<string, ISafetyConfigWorkVisualVM> keyValuePair in (IEnumerable<KeyValuePair<string, ISafetyConfigWorkVisualVM>>) this.createdViewModels)
      {
        if (keyValuePair.Value != null)
        {
          if (keyValuePair.Value.IsConnected)
            keyValuePair.Value.Disconnect();
          keyValuePair.Value.SafetyConfigExceptionEvent -= new EventHandler<Common.EventArgs<SafetyConfigException>>(this.OnSafetyConfigException);
          keyValuePair.Value.PlausibilityErrorsEvent -= new EventHandler<Common.EventArgs<IList<IPlausibilityResult>>>(this.OnPlausibilityErrors);
          keyValuePair.Value.Dispose();
        }
      }
      // Dropping the builder makes the next CreateViewModel build a new one from that controller's
      // expected revision.
      this.plausiBuilder = null;
      this.openedEditors.Clear();
      this.createdViewModels.Clear();
    }

    /// <summary>
    /// Does the same teardown as CleanupViewModels for one controller. It also clears
    /// SelectedController, so the getter falls back to the cell's first controller.
    /// </summary>
    public void CloseSafetyConfigEditorOfDevice(string deviceControllerIdentifier)
    {
      SafetyEditorWindow safetyEditorWindow;
      if (this.openedEditors.TryGetValue(deviceControllerIdentifier, out safetyEditorWindow))
      {
        safetyEditorWindow.CloseWpfEditor();
        // The close may already have removed the entry through OnEditorClosed; Dictionary.Remove
        // on a missing key simply returns false.
        this.openedEditors.Remove(deviceControllerIdentifier);
      }
      ISafetyConfigWorkVisualVM safetyConfigWorkVisualVm;
      if (this.createdViewModels.TryGetValue(deviceControllerIdentifier, out safetyConfigWorkVisualVm))
      {
        if (safetyConfigWorkVisualVm != null)
        {
          if (safetyConfigWorkVisualVm.IsConnected)
            safetyConfigWorkVisualVm.Disconnect();
          safetyConfigWorkVisualVm.SafetyConfigExceptionEvent -= new EventHandler<BelneVel.SafetyConfig.Common.EventArgs<SafetyConfigException>>(this.OnSafetyConfigException);
          safetyConfigWorkVisualVm.PlausibilityErrorsEvent -= new EventHandler<BelneVel.SafetyConfig.Common.EventArgs<IList<IPlausibilityResult>>>(this.OnPlausibilityErrors);
          safetyConfigWorkVisualVm.Dispose();
        }
        // Removes the entry even when its value is null, so the next GetOrCreateViewModel call
        // tries to create it again.
        this.createdViewModels.Remove(deviceControllerIdentifier);
      }
      this.SelectedController = null;
    }

    public ISafetyConfigWorkVisualVM GetViewModel(IDeviceController deviceController)
    {
      // Without a controller, returns the current view model cast through GetViewModel, which can
      // be null.
      if (deviceController == null)
        return GetViewModel() as ISafetyConfigWorkVisualVM;
      return this.GetOrCreateViewModel(deviceController);
    }

    public virtual ISafetyConfigWorkVisualVM GetViewModelForIntegrationTests(ISafetyPlausibilityEngineBuilder plausibilityEngineBuilder, IDeviceController deviceController)
    {
      // The injected builder is used by CreateViewModel because it only builds one when this field
      // is null.
      this.plausiBuilder = plausibilityEngineBuilder;
      return this.GetOrCreateViewModel(deviceController);
    }

    [ExcludeFromAutomaticTest]
    public void InitComponentEnvironment()
    {
      this.extension = new SafetyExtensionWorkVisual(this);
      this.safetyApplicationEnvironment = new SafetyApplicationEnvironmentWorkVisual();
      this.WorkVisualMessageLog = new MessageLogger("General", "SafetyConfigWorkVisual");
      this.CommonMessageLog = new MessageLogger("General", "SafetyConfig");
      this.WorkVisualFactory = new DataModelFactoryWorkVisual(this.Site, this.safetyApplicationEnvironment);
      this.safetyMachineDataService = this.WorkVisualFactory.CreateSafetyMachineDataService();
      this.ObjectStore.Solution.SolutionSaving += new EventHandler<Syritia.ObjectStore.Model.SolutionCancelEventArgs>(this.OnSaving);
      this.ObjectStore.Solution.SolutionClosing += new EventHandler<Syritia.ObjectStore.Model.SolutionCancelEventArgs>(this.OnSolutionClosing);
      this.WorkVisualResources = new FrameworkResourceAccessor(this, "SafetyConfig");
    }

    public override void Initialize()
    {
      base.Initialize();
      // Environment setup is deferred until the framework reports that startup has completed.
      this.ComponentFramework.StartupCompleted += new EventHandler(this.OnStartupCompleted);
    }

    public IIndexedResourceAccessor WorkVisualResources
    {
      get
      {
        return this.workVisualResources;
      }
      [param: CanBeNull] set
      {
        // A value that is not a ResourceAccessorBase is stored as null.
        this.workVisualResources = value as ResourceAccessorBase;
      }
    }

    /// <summary>
    /// A null controller means the selected one. An editor that is already open is only activated;
    /// otherwise a window is built around the controller's view model and registered. A missing UI
    /// framework raises SafetyConfigException, which OpenSafetyConfig catches.
    /// </summary>
    public void LoadEditorComponent(IDeviceController deviceController)
    {
      if (deviceController == null)
        deviceController = this.SelectedController;
      string objectIdentifer = deviceController.GetObjectIdentifer();
      if (this.openedEditors.ContainsKey(objectIdentifer))
      {
        this.openedEditors[objectIdentifer].EditorFrame.Activate();
      }
      else
      {
        // The view model is created or reused before the UI framework is checked, so it remains
        // cached even if this method then throws.
        WPFViewBase editorView = EditorWindowFactory.CreateEditorWindow(this.GetOrCreateViewModel(deviceController));
        Syritia.UIFramework.IUIFramework2 uiFramework = this.GetService(typeof (Syritia.UIFramework.IUIFramework2)) as Syritia.UIFramework.IUIFramework2;
        if (uiFramework == null)
          throw new SafetyConfigException("Service not found: IUIFramework2");
        SafetyEditorWindow safetyEditorWindow = new SafetyEditorWindow(editorView, uiFramework, deviceController.DisplayName);
        // The current view model is taken from the new window, and the CurrentViewModel setter may
        // also register it under the selected controller.
        this.CurrentViewModel = safetyEditorWindow.ViewModel;
        safetyEditorWindow.EditorClosed += new EditorClosedEventHandler(this.OnEditorClosed);
        this.openedEditors[objectIdentifer] = safetyEditorWindow;
      }
    }

    /// <summary>
    /// A cached view model is reused only while its State is Ok. Otherwise it is unsubscribed,
    /// disposed and replaced by a new one. A cached null entry is discarded and creation is
    /// attempted again on every call.
    /// </summary>
    internal ISafetyConfigWorkVisualVM GetOrCreateViewModel(IDeviceController deviceController)
    {
      string objectIdentifer = deviceController.GetObjectIdentifer();
      ISafetyConfigWorkVisualVM safetyConfigWorkVisualVm;
      if (this.createdViewModels.TryGetValue(objectIdentifer, out safetyConfigWorkVisualVm))
      {
        if (safetyConfigWorkVisualVm != null)
        {
          if (safetyConfigWorkVisualVm.State.Equals((object) SafetyConfigState.Ok))
            return safetyConfigWorkVisualVm;
          safetyConfigWorkVisualVm.SafetyConfigExceptionEvent -= new EventHandler<BelneVel.SafetyConfig.Common.EventArgs<SafetyConfigException>>(this.OnSafetyConfigException);
          safetyConfigWorkVisualVm.PlausibilityErrorsEvent -= new EventHandler<BelneVel.SafetyConfig.Common.EventArgs<IList<IPlausibilityResult>>>(this.OnPlausibilityErrors);
          safetyConfigWorkVisualVm.Dispose();
        }
        this.createdViewModels.Remove(objectIdentifer);
      }
      // The stored value may be null; Add cannot collide because any previous entry was removed
      // above.
      this.createdViewModels.Add(objectIdentifer, this.CreateViewModel(deviceController));
      // A Modified change on this controller later closes its editor and view model through
      // OnDeviceControllerObjectChanged.
      deviceController.ObjectChanged += new EventHandler<Syritia.ObjectStore.Model.ObjectChangedEventArgs>(this.OnDeviceControllerObjectChanged);
      return this.createdViewModels[objectIdentifer];
    }

    /// <summary>
    /// Throws ServiceNotFoundException when the mada services factory is unavailable;
    /// ResetConfiguration depends on this.
    /// </summary>
    internal virtual AtomsElementAccess CreateAtomsElementAccess(IDeviceController deviceController)
    {
      IMadaServicesFactory madaServicesFactory = this.GetService(typeof (IMadaServicesFactory)) as IMadaServicesFactory;
      if (madaServicesFactory == null)
        throw new ServiceNotFoundException("IMadaServicesFactory");
      return new AtomsElementAccess(madaServicesFactory.GetMadaServices(deviceController), deviceController);
    }

    protected override ViewModelBase GetViewModel()
    {
      return this.CastToViewModelBaseIfPossible();
    }

    private static void ShowOptionConsistencyWarning(ISafetyConfigBaseVM safetyConfigWorkVisualVm)
    {
      System.Windows.MessageBox.Show(string.Format(safetyConfigWorkVisualVm.Resources.Strings["SafetyOptionConsistencyQuestion"], safetyConfigWorkVisualVm.SafetyOptionInstalled), safetyConfigWorkVisualVm.Resources.Strings["SafetyOptionConsistencyCaption"], System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
    }

    /// <summary>
    /// True for any major version above 8, and for 8.x only when the minor version exceeds 2. For
    /// example, 8.2 gives false, 8.3 gives true, 7.9 gives false and 9.0 gives true.
    /// </summary>
    private static bool VersionNeedKinematic(Version version)
    {
      if (version.Major <= 8)
        return version.Major == 8 && version.Minor > 2;
      return true;
    }

    /// <summary>
    /// Returns null when there is no current view model or it does not derive from ViewModelBase.
    /// </summary>
    private ViewModelBase CastToViewModelBaseIfPossible()
    {
      ViewModelBase viewModelBase = this.CurrentViewModel as ViewModelBase;
      if (viewModelBase != null)
        return viewModelBase;
      return null;
    }

    /// <summary>
    /// Reads parameters[0], so the array must be non-empty. The command is enabled only when that
    /// element is a controller, the UI has a single selected object, and the controller has a
    /// "SafetyConfig" property.
    /// </summary>
    private CommandStates CanResetConfiguration(object context, object[] parameters)
    {
      IDeviceController deviceController = parameters[0] as IDeviceController;
      if (deviceController != null)
      {
        if (this.UiFramework.GetSingleSelectedObject() == null)
          return CommandStates.Disabled;
        if (deviceController.ContainsProperty("SafetyConfig"))
          return CommandStates.Enabled;
      }
      return CommandStates.Disabled;
    }

    /// <summary>
    /// Returns null for controllers the factory says cannot contain a safety configuration. The
    /// mediator must load or create the project before its expected safe PLC revision is read,
    /// because that revision drives both the builder and the view model.
    /// </summary>
    private ISafetyConfigWorkVisualVM CreateViewModel(IDeviceController deviceController)
    {
      if (!this.WorkVisualFactory.CanContainSafetyConfig(deviceController))
        return null;
      ISafetyConfigMediator safetyConfigMediator = this.WorkVisualFactory.CreateMediator(deviceController);
      ISafetyProductService productService = this.WorkVisualFactory.CreateSafetyProductService(deviceController);
      safetyConfigMediator.LoadExistingOrCreateNewSafeGridProject();
      uint expectedSafePlcRevision = safetyConfigMediator.ExpectedSafePlcRevision;
      if (this.plausiBuilder == null)
        this.plausiBuilder = this.WorkVisualFactory.CreateSafetyPlausibilityEngineBuilder(expectedSafePlcRevision);
      ISafetyConfigWorkVisualVM safetyConfigWorkVisualVm = this.WorkVisualFactory.CreateWorkVisualViewModel(expectedSafePlcRevision, this.CommonMessageLog, this.WorkVisualMessageLog, this.plausiBuilder);
      // The view model receives this component's site so it can resolve services through it.
      if (((System.ComponentModel.IComponent) safetyConfigWorkVisualVm).Site != this.Site)
        ((System.ComponentModel.IComponent) safetyConfigWorkVisualVm).Site = this.Site;
      // Handlers are attached before InitSafetyConfig, so events raised during initialization and
      // the following value-setting calls reach this component.
      safetyConfigWorkVisualVm.SafetyConfigExceptionEvent += new EventHandler<BelneVel.SafetyConfig.Common.EventArgs<SafetyConfigException>>(this.OnSafetyConfigException);
      safetyConfigWorkVisualVm.PlausibilityErrorsEvent += new EventHandler<BelneVel.SafetyConfig.Common.EventArgs<IList<IPlausibilityResult>>>(this.OnPlausibilityErrors);
      safetyConfigWorkVisualVm.InitSafetyConfig(safetyConfigMediator, productService, this.safetyMachineDataService);
      SafetyConfigWorkVisualVM workVisualViewModel = safetyConfigWorkVisualVm as SafetyConfigWorkVisualVM;
      // TheCell is passed on only when the view model is the concrete SafetyConfigWorkVisualVM
      // type.
      if (workVisualViewModel != null)
        workVisualViewModel.TheCell = this.TheCell;
      // Controller-forced values are applied first, then controller defaults, then
      // product-specific values.
      safetyConfigWorkVisualVm.ForceControllerSpecificParameterValues();
      safetyConfigWorkVisualVm.SetControllerSpecificDefaultValues();
      safetyConfigWorkVisualVm.SetProductSpecificParameterValues();
      this.WorkVisualMessageLog.AddInfo("DefaultSafetyConfigurationCreated", new object[1]
      {
        deviceController.DisplayName
      });
      return safetyConfigWorkVisualVm;
    }

    /// <summary>
    /// Every result's message goes to the view model's DisplayWarnings, and the first message is
    /// also written as a warning to the common log.
    /// </summary>
    private void DisplayPlausibilityErrors(IEnumerable<IPlausibilityResult> plausibilityResults, ISafetyConfigBaseVM safetyConfigWorkVisualVm)
    {
      List<ILocalizedMessage> messages = plausibilityResults.Select<IPlausibilityResult, ILocalizedMessage>((Func<IPlausibilityResult, ILocalizedMessage>) (pr => pr.Message)).ToList<ILocalizedMessage>();
      safetyConfigWorkVisualVm.DisplayWarnings(this.CommonMessageLog, messages);
      // Reads messages[0], so the results must not be empty. Every caller checks for at least one
      // result before calling this.
      this.CommonMessageLog.AddWarning(messages[0].MessageResourceKey, messages[0].MessageParams.Cast<object>().ToArray<object>());
    }

    /// <summary>
    /// Maps the summary type to the matching log level, with the controller's display name as the
    /// parameter. An unknown summary type throws NotSupportedException.
    /// </summary>
    private void DisplaySummaryMessages(IList<IPlausibilityResult> plausibilityResults, ISafetyConfigBaseVM safetyConfigWorkVisualVm)
    {
      PlausibilityErrorSummary errorSummary = new PlausibilityErrorSummary(plausibilityResults, true);
      switch (errorSummary.SummaryType)
      {
        case SummaryType.Info:
          this.WorkVisualMessageLog.AddInfo(errorSummary.MessageKey, new object[1]
          {
            safetyConfigWorkVisualVm.DeviceController.DisplayName
          });
          break;
        case SummaryType.Warning:
          this.WorkVisualMessageLog.AddWarning(errorSummary.MessageKey, new object[1]
          {
            safetyConfigWorkVisualVm.DeviceController.DisplayName
          });
          break;
        case SummaryType.Error:
          this.WorkVisualMessageLog.AddError(errorSummary.MessageKey, new object[1]
          {
            safetyConfigWorkVisualVm.DeviceController.DisplayName
          });
          break;
        default:
          throw new NotSupportedException("Unexpected SummaryType");
      }
    }

    private BelneVel.AtomsServices.Interfaces.IBusSynchronization GetBusSynchronization()
    {
      // Resolved from the site rather than through this component's GetService override.
      BelneVel.AtomsServices.Interfaces.IBusSynchronization service = this.Site.GetService(typeof (BelneVel.AtomsServices.Interfaces.IBusSynchronization)) as BelneVel.AtomsServices.Interfaces.IBusSynchronization;
      if (service == null)
        throw new ServiceNotFoundException("busSynchronization");
      return service;
    }

    private SafetyBusconfigGenerationServiceForSunrise InitializeSafetyBusconfigGenerationServiceForSunrise()
    {
      return new SafetyBusconfigGenerationServiceForSunrise(this.safetyApplicationEnvironment, this.GetBusSynchronization());
    }

    /// <summary>
    /// Only a Modified alteration triggers teardown. The handler then detaches itself, so later
    /// changes are ignored until GetOrCreateViewModel subscribes again.
    /// </summary>
    private void OnDeviceControllerObjectChanged(object sender, Syritia.ObjectStore.Model.ObjectChangedEventArgs e)
    {
      IDeviceController deviceController = sender as IDeviceController;
      if (deviceController == null || e.AlterationType != Syritia.ObjectStore.Model.AlterationType.Modified)
        return;
      this.CloseSafetyConfigEditorOfDevice(deviceController.GetObjectIdentifer());
      deviceController.ObjectChanged -= new EventHandler<Syritia.ObjectStore.Model.ObjectChangedEventArgs>(this.OnDeviceControllerObjectChanged);
    }

    private void OnEditorClosed(object sender, EditorClosedEventArgs e)
    {
      // Only forgets the window; the controller's view model stays cached for reuse.
      this.openedEditors.Remove(e.DeviceControllerIdentifier);
    }

    private void OnPlausibilityErrors(object sender, BelneVel.SafetyConfig.Common.EventArgs<IList<IPlausibilityResult>> e)
    {
      // Ignores null or empty result lists and senders that are not safety view models.
      if (e == null || e.Value == null || !e.Value.Any<IPlausibilityResult>())
        return;
      ISafetyConfigBaseVM configBaseVm = sender as ISafetyConfigBaseVM;
      if (configBaseVm == null)
        return;
      this.DisplayPlausibilityErrors(e.Value.ToList<IPlausibilityResult>(), configBaseVm);
    }

    private void OnSafetyConfigException(object sender, BelneVel.SafetyConfig.Common.EventArgs<SafetyConfigException> args)
    {
      // Message infos, when present, are each logged as a warning. Otherwise the exception itself
      // is logged as an error if it carries an Error. args.Value must not be null.
      if (args.Value.MessageInfos != null && args.Value.MessageInfos.Count > 0)
      {
        foreach (MessageInfo messageInfo in (IEnumerable<MessageInfo>) args.Value.MessageInfos)
          this.WorkVisualMessageLog.AddWarning("SafetyConfigLoadMadaWrongParameters", new object[1]
          {
            messageInfo.Message
          });
      }
      if (args.Value.MessageInfos == null || args.Value.MessageInfos.Count == 0)
      {
        if (args.Value.Error != null)
          this.WorkVisualMessageLog.AddError(args.Value);
      }
      // An exception type outside the accepted list tears down every view model and editor, not
      // only the sender's. SaveViewModel also routes its wrapped failures here, with this
      // component as the sender.
      if (SafetyConfigException.GetAcceptedExceptionTypes().Contains<SafetyConfigExceptionType>(args.Value.ExceptionType))
        return;
      this.CleanupViewModels();
    }

    private void OnSaving(object sender, Syritia.ObjectStore.Model.SolutionCancelEventArgs cancelEventArgs)
    {
      // Each non-null cached view model is saved in turn; a cancel set by one does not stop the
      // loop.
      foreach (KeyValuePair<string, ISafetyConfigWorkVisualVM> keyValuePair in (IEnumerable<KeyValuePair<string, ISafetyConfigWorkVisualVM>>) this.createdViewModels)
      {
        if (keyValuePair.Value != null)
          this.SaveViewModel(keyValuePair.Value, cancelEventArgs);
      }
    }

    private void OnSolutionClosing(object sender, EventArgs e)
    {
      this.CleanupViewModels();
    }

    private void OnStartupCompleted(object sender, EventArgs e)
    {
      this.InitComponentEnvironment();
    }

    /// <summary>
    /// Always enabled from the tree view, unlike the menu command, which requires a selected
    /// controller.
    /// </summary>
    private CommandStates OpenSafetyConfigFromTreeViewCommandState(object context, object[] parameters)
    {
      return CommandStates.Enabled;
    }

    private CommandStates OpenSafetyConfigFromMenuCommandState(object context, object[] parameters)
    {
      if (!(this.UiFramework.GetSingleSelectedObject() is IDeviceController))
        return CommandStates.Disabled;
      return CommandStates.Enabled;
    }

    private void OpenSafetyConfig(object context, object[] parameters)
    {
      IDeviceController deviceController = this.GetDeviceController(parameters);
      if (deviceController == null)
      {
        this.WorkVisualMessageLog.AddError("NoControllerHasBeenSelected", Array.Empty<object>());
      }
      else
      {
        // Firmware above 8.2, as decided by VersionNeedKinematic, requires at least one kinematic
        // machine among the controller's active devices before the editor may open.
        if (VersionNeedKinematic(new Version(deviceController.FirmwareVersion)) && !deviceController.ActiveDevices.OfType<BelneVel.Atoms.KinematicMachine.IKinematicMachine>().Any<BelneVel.Atoms.KinematicMachine.IKinematicMachine>())
        {
          this.WorkVisualMessageLog.AddError("ActiveControllerMustHaveLeastOneKinematicMachine", Array.Empty<object>());
        }
        else
        {
          try
          {
            // Set before loading so that LoadEditorComponent and the CurrentViewModel setter both
            // refer to this controller.
            this.SelectedController = deviceController;
            this.LoadEditorComponent(deviceController);
          }
          catch (SafetyConfigException ex)
          {
            SCHelpers.Trace.WriteException(ex, true);
            this.WorkVisualMessageLog.AddError(ex);
            // On failure, the controller's editor and view model are torn down so that a later
            // open starts fresh.
            this.CloseSafetyConfigEditorOfDevice(deviceController.Identifier);
          }
        }
      }
    }

    private IDeviceController GetDeviceController(object[] parameters)
    {
      IDeviceController deviceController;
      // A non-empty parameter array takes precedence over the UI selection, even when its first
      // element is not a controller, in which case the result is null.
      if (parameters != null && parameters.Length != 0)
        deviceController = parameters[0] as IDeviceController;
      else
        deviceController = this.UiFramework.GetSingleSelectedObject() as IDeviceController;
      return deviceController;
    }

    private void ResetConfiguration(object context, object[] parameters)
    {
      // Uses the first controller found anywhere in the parameters and does nothing if there is
      // none or the user declines.
      IDeviceController controller = parameters.OfType<IDeviceController>().FirstOrDefault<IDeviceController>();
      if (controller != null)
      {
        if (!this.UserAgrees(controller))
          return;
        string objectIdentifer = controller.GetObjectIdentifer();
        SafetyEditorWindow safetyEditorWindow;
        this.openedEditors.TryGetValue(objectIdentifer, out safetyEditorWindow);
        // Only a visible editor is closed first; a hidden one and the view model it holds are left
        // in place.
        if (safetyEditorWindow != null && safetyEditorWindow.EditorFrame.Visible)
          this.CloseSafetyConfigEditorOfDevice(objectIdentifer);
        SafetyConfigResetter safetyConfigResetter = new SafetyConfigResetter();
        AtomsElementAccess atomsElementAccess = this.CreateAtomsElementAccess(controller);
        safetyConfigResetter.ResetAllUsedDriveNumbers(atomsElementAccess, controller);
        safetyConfigResetter.ResetSafetyTool(controller);
      }
    }

    /// <summary>
    /// Acts only on Error-type results. It shows a warning box when an editor is visible, reapplies
    /// product-specific values and marks those errors Rejected. It then rechecks plausibility and
    /// logs an error if errors remain, or an info message if they do not.
    /// </summary>
    private void ResolveOptionConsistencyErrors(IEnumerable<IPlausibilityResult> plausibilityResults, ISafetyConfigBaseVM safetyConfigWorkVisualVm)
    {
      List<IPlausibilityResult> errors = plausibilityResults.Where<IPlausibilityResult>((Func<IPlausibilityResult, bool>) (m => m.Type == PlausibilityType.Error)).ToList<IPlausibilityResult>();
      if (!errors.Any<IPlausibilityResult>())
        return;
      if (this.IsEditorOpen)
        SafetyConfigHandlingComponent.ShowOptionConsistencyWarning(safetyConfigWorkVisualVm);
      safetyConfigWorkVisualVm.SetProductSpecificParameterValues();
      foreach (IPlausibilityResult plausibilityResult in errors)
        plausibilityResult.State = PlausibilityState.Rejected;
      if (safetyConfigWorkVisualVm.CheckPlausibility(false, string.Empty, string.Empty).Any<IPlausibilityResult>((Func<IPlausibilityResult, bool>) (pr => pr.Type == PlausibilityType.Error)))
      {
        this.WorkVisualMessageLog.AddError("OptionConsistencyPlausibilityErrorAfterResolvingIt", new object[2]
        {
          safetyConfigWorkVisualVm.DeviceController.DisplayName,
          safetyConfigWorkVisualVm.SafetyOptionInstalled
        });
      }
      else
      {
        this.WorkVisualMessageLog.AddInfo("SafetyOptionConsistencyResult", new object[2]
        {
          safetyConfigWorkVisualVm.DeviceController.DisplayName,
          safetyConfigWorkVisualVm.SafetyOptionInstalled
        });
      }
    }

    /// <summary>
    /// Resolution runs first so the display and summary reflect the results after their states may
    /// have been set to Rejected.
    /// </summary>
    private void ResolveOptionConsistencyErrorsAndDisplayMessages(IList<IPlausibilityResult> plausibilityResults, ISafetyConfigBaseVM safetyConfigWorkVisualVm)
    {
      this.ResolveOptionConsistencyErrors(plausibilityResults, safetyConfigWorkVisualVm);
      this.DisplayPlausibilityErrors(plausibilityResults, safetyConfigWorkVisualVm);
      this.DisplaySummaryMessages(plausibilityResults, safetyConfigWorkVisualVm);
    }

    /// <summary>
    /// If any result is NotResolved, the save is cancelled, the solution is marked dirty and
    /// nothing is written. If there are no results, the method goes straight to Save, and Save only
    /// runs when ValuesChanged.
    /// </summary>
    private void SaveViewModel(ISafetyConfigBaseVM safetyConfigWorkVisualVm, CancelEventArgs cancelEventArgs)
    {
      try
      {
        IList<IPlausibilityResult> results = safetyConfigWorkVisualVm.TryResolvePlausibilityErrors(true, string.Empty, string.Empty);
        if (results.Any<IPlausibilityResult>())
        {
          if (results.Any<IPlausibilityResult>((Func<IPlausibilityResult, bool>) (pr => pr.Type == PlausibilityType.NotResolved)))
          {
            this.DisplayPlausibilityErrors(results, safetyConfigWorkVisualVm);
            this.WorkVisualMessageLog.AddError("PlausibilityErrorOnSaving", new object[1]
            {
              safetyConfigWorkVisualVm.DeviceController.DisplayName
            });
            this.ObjectStore.Solution.IsDirty = true;
            cancelEventArgs.Cancel = true;
            return;
          }
          this.ResolveOptionConsistencyErrorsAndDisplayMessages(results, safetyConfigWorkVisualVm);
        }
        if (safetyConfigWorkVisualVm.ValuesChanged)
          safetyConfigWorkVisualVm.Save();
      }
      catch (Exception ex)
      {
        // Any exception is wrapped as CantSave, traced, and handled like an event-raised
        // SafetyConfigException, which may clean up all view models.
        SafetyConfigException cantSaveException = new SafetyConfigException(SafetyConfigExceptionType.CantSave, ex, Array.Empty<string>());
        SCHelpers.Trace.WriteException(cantSaveException, true);
        this.OnSafetyConfigException(this, new BelneVel.SafetyConfig.Common.EventArgs<SafetyConfigException>(cantSaveException));
      }
    }

    private bool UserAgrees(IDeviceController deviceController)
    {
      // Only a Yes answer returns true; closing the dialog or choosing No returns false.
      return System.Windows.Forms.MessageBox.Show(TheApplication.MainUIParent, string.Format(CultureInfo.CurrentCulture, this.WorkVisualResources.Strings["AskToDeleteConfigurationData"], deviceController.DisplayName), System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes;
    }
  }
}
