using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.Safety;
using BelneVel.Atoms;
using BelneVel.CoreUtil.Logging;
using BelneVel.Common.Attributes;
using BelneVel.Common.ResourceAccess;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.Common.DirectoryResource;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.MachineData;
using BelneVel.SafetyConfig.SafetyProducts;
using BelneVel.SafetyConfig.ViewModel;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.AxisMonitoringModel;
using BelneVel.SafetyConfig.ViewModel.SpaceMonitoringModel;
using BelneVel.SafetyConfig.WorkVisualImpl;
using BelneVel.SafetyConfig.WorkVisualView;

namespace BelneVel.SafetyConfig.WorkVisualImpl.Legacy
{
  /// <summary>
  /// This class keeps the runtime safety configuration data (version 8.3).
  /// </summary>
  public class SafetyConfigWorkVisualVM83 : SafetyConfigBaseVM83, ISafetyConfigWorkVisualVM
  {
    /// <summary>
    /// Common Message log which should be used only in this class.
    /// </summary>
    private readonly IMessageLogger safetyConfigCommonMessageLog;

    /// <summary>
    /// WorkVisual specific Message log which should be used only in this class.
    /// </summary>
    private readonly IMessageLogger safetyConfigWorkVisualMessageLog;

    /// <summary>
    /// Bus Synchronization Service for updating the Parameter cache
    /// </summary>
    private IBusSynchronization busSynchronizationService;
   
    /// <summary>
    /// Created on the first initialization that finds it null and set back to null only when a data
    /// model is closed.
    /// </summary>
    private IDeviceManagementWorkVisualVm deviceManagementViewModel;
    
    /// <summary>
    /// Created once on the first initialization; its handler is added there and removed in
    /// Uninitialize.
    /// </summary>
    private ISafetyOptionManagement safetyOptionManagement;

    /// <summary>
    /// Resource accessor for safety config WorkVisual.
    /// </summary>
    private FrameworkResourceAccessor workVisualResources;

    /// <summary>
    /// Initializes a new instance of the SafetyConfigWorkVisualVM83 class.
    /// </summary>
    /// <param name="safetyApplicationEnvironment">The safety application environment.</param>
    /// <param name="dataModelBuilder">The data model builder.</param>
    /// <param name="plausibilityEngineBuilder">The plausibility engine builder.</param>
    /// <param name="communicationInterface">The communication interface.</param>
    /// <param name="safetyConfigCommonMessageLog">The message logger for safety config (common log).</param>
    /// <param name="safetyConfigWorkVisualMessageLog">The message logger for safety config WorkVisual (WorkVisual log).</param>
    public SafetyConfigWorkVisualVM83(
                                      ISafetyApplicationEnvironment safetyApplicationEnvironment,
                                      IDataModelBuilder dataModelBuilder,
                                      ISafetyPlausibilityEngineBuilder plausibilityEngineBuilder,
                                      BelneVel.SafetyConfig.Common.BusConfiguration.ICommunicationInterface communicationInterface,
                                      IMessageLogger safetyConfigCommonMessageLog,
                                      IMessageLogger safetyConfigWorkVisualMessageLog)
      : base(safetyApplicationEnvironment, dataModelBuilder, plausibilityEngineBuilder, communicationInterface)
    {
      if (safetyConfigCommonMessageLog == null)
      {
        throw new System.ArgumentNullException("safetyConfigCommonMessageLog");
      }

      if (safetyConfigWorkVisualMessageLog == null)
      {
        throw new System.ArgumentNullException("safetyConfigWorkVisualMessageLog");
      }

      this.safetyConfigCommonMessageLog = safetyConfigCommonMessageLog;
      this.safetyConfigWorkVisualMessageLog = safetyConfigWorkVisualMessageLog;
    }

    #region ISafetyConfigWorkVisualVM interface
    /// <summary>
    /// Gets the currently active activation code.
    /// (Only usable starting with KSS V8.4)
    /// </summary>
    public string ActivationCode
    {
      get
      {
        // no activation code for 8.3
        return string.Empty;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the safe operation option is installed (legacy, don't use in new code, use SafeOperationOption)
    /// </summary>
    [PropertyDependsOn("SafeOperationOption")]
    public override bool SafeOperationInstalled
    {
      get
      {
        return this.SafeOperationOption;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the safe monitoring option is installed (legacy, don't use in new code, use SafeRangeMonitoringOption)
    /// </summary>
    [PropertyDependsOn("SafeRangeMonitoringOption")]
    public override bool SafeRangeMonitoringInstalled
    {
      get
      {
        return this.SafeRangeMonitoringOption;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the safeSingleBrake option is installed (legacy, don't use in new code, use SafeSingleBrakeOption)
    /// </summary>
    [PropertyDependsOn("SafeSingleBrakeOption")]
    public override bool SafeSingleBrakeInstalled
    {
      get
      {
        return this.SafeSingleBrakeOption;
      }
    }

    /// <summary>
    /// Gets the resources needed by WorkVisual.
    /// </summary>
    public IIndexedResourceAccessor WorkVisualResources
    {
      get
      {
        // Created lazily on first read and kept until Dispose clears it; a later read creates a
        // new one.
        return this.workVisualResources ?? (this.workVisualResources = new FrameworkResourceAccessor("SafetyConfigWorkVisual", false));
      }
    }

    /// <summary>
    /// Initiates check for any updates of the safety parameters that might be caused by situations
    /// accured during startup, e.g. device changes.
    /// Any update messages are put to common message log.
    /// </summary>
    public override void CheckForParameterUpdates()
    {
      base.CheckForParameterUpdates();

      // The base check runs first so that ParameterUpdateResult is current; the warnings go to the
      // common log.
      DisplayWarnings(this.safetyConfigCommonMessageLog, this.ParameterUpdateResult);  // this is the common message log
    }

    /// <summary>
    /// Exports through the mediator; only allowed in the Ok state.
    /// </summary>
    public void ExportSafetyProjectToZip(string filePath)
    {
      this.AssertViewModelState(SafetyConfigState.Ok);
      this.Mediator.ExportSafetyProjectToZip(filePath);
    }

    /// <summary>
    /// Imports data from the currently activated controller into the viewmodel.
    /// </summary>
    public void ImportMachineDataFromObjectStore()
    {
      this.AssertViewModelState(SafetyConfigState.Ok);

      // The extracted directory is disposed when the block ends, so the import must finish inside
      // it.
      using (var directory = this.Mediator.ExtractMada())
      {
        if (directory == null)
        {
          throw new SafetyConfigException(SafetyConfigExceptionType.NoDirectoryAvailable);
        }

        var moduleDataDirectory = System.IO.Path.Combine(directory.DirectoryPath, "R1");
        var configurationFilesDirectory = System.IO.Path.Combine(directory.DirectoryPath, "Config");

        // Extractor creates empty dummy safety config data and writes it into the object store.
        // The base expects it to be existing.
        MadaExtractor.CreateMotorDirectories(directory);

        // The motor directories must exist before this import runs.
        this.ImportMachineData(moduleDataDirectory, configurationFilesDirectory);
      }
    }

    /// <summary>
    /// Import the machine data into the configuration in memory.
    /// Write messages to the common- and WorkVisual-related message log.
    /// </summary>
    /// <param name="dataDirectory">This directory contains the axis master, geometry, and kinematics directories of the robot hierarchy. If not null and a directory its content will be imported.</param>
    /// <param name="configDirectory">This directory contains the ParameterCls configuration (currently configuration.ini, configuration.ini.changehistory, safetyconfig.dat/safetyconfig.parameters). If not null and a directory its content will be imported.</param>
    public override void ImportMachineData(string dataDirectory, string configDirectory)
    {
      base.ImportMachineData(dataDirectory, configDirectory);
      // Written only after the base import returns without an exception.
      this.safetyConfigWorkVisualMessageLog.AddInfo("MadaImportSuccessfull", this.Mediator.DeviceController.DisplayName); // this is WorkVisual related log
    }


    /// <summary>
    /// Creates an editor window for safety configuration.
    /// </summary>
    /// <returns>The created user control.</returns>
    public UserControl CreateEditorWindow()
    {
      this.AssertViewModelState(SafetyConfigState.Ok);
      return new EditorWindow83();
    }
    #endregion
    #region SafetyConfigViewModelbase methods
    /// <summary>
    /// Initializes the ViewModel. During the ObjectStore activation this data is copied 
    /// from the WorkVisual directory to the OS directory and loaded afterwards.
    /// </summary>
    /// <param name="mediator">The mediator object, that is used to access the robot.</param>
    /// <param name="safetyProductService">The safety product service that is used to access 
    ///   product information.</param>
    /// <param name="safetyMachineDataService">The service for safety machine data access.</param>
    /// <exception cref="System.ArgumentNullException">The mediator must not be null.</exception>
    /// <exception cref="System.ArgumentNullException">The safety product service must not be null.</exception>
    public override void InitSafetyConfig(ISafetyConfigMediator mediator, ISafetyProductService safetyProductService, ISafetyMachineDataService safetyMachineDataService)
    {
      if (mediator == null)
      {
        throw new System.ArgumentNullException("mediator");
      }

      if (safetyProductService == null)
      {
        throw new System.ArgumentNullException("safetyProductService");
      }

      // The data must be loaded before IsProjectUpdateNeeded is read.
      mediator.LoadSafetyConfigData();

      this.InitSafetyConfig(mediator, mediator.IsProjectUpdateNeeded, safetyProductService, safetyMachineDataService);
    }

    /// <summary>
    /// Initializes the ViewModel.
    /// </summary>
    /// <param name="mediator">The mediator object, that is used to access the robot.</param>
    /// <param name="doUpdate">Indicates whether safety configuration should be updated from previous versions.</param>
    /// <param name="safetyProductService">The safety product service that is used to access 
    ///   product information.</param>
    /// <param name="safetyMachineDataService">The service for safety machine data access.</param>
    /// <exception cref="System.ArgumentNullException">The mediator must not be null.</exception>
    /// <exception cref="System.ArgumentNullException">The safety product service must not be null.</exception>
    public override void InitSafetyConfig(ISafetyConfigMediator mediator, bool doUpdate, ISafetyProductService safetyProductService, ISafetyMachineDataService safetyMachineDataService)
    {
      // The whole initialization, including the final rethrow, runs inside the trace bracket.
      using (SCHelpers.CreateBracket("Init safety config"))
      {
        SCHelpers.Trace.WriteLine(TraceEventType.Verbose, "Initializing WorkVisual viewmodel...");

        // ensure that Data model uses proper localization
        LanguageSupport.Instance.CurrentLanguage = System.Globalization.CultureInfo.CurrentCulture;

        try
        {
          // note that we have no safety configuration data yet, if we load data from an existing Object Store project.
          base.InitSafetyConfig(mediator, doUpdate, safetyProductService, safetyMachineDataService);

          // Guarded by the null check so the handler is not added twice.
          if (this.safetyOptionManagement == null)
          {
            this.safetyOptionManagement = new SafetyOptionManagement(this.DeviceController);
            this.safetyOptionManagement.SafetyOptionsChanged += this.OnSafetyOptionsChanged;
          }

          // generate viewmodels derived from data model 
          this.CommonPageViewModel = this.GenerateCommonPageViewModel();

          this.HasSafeOperationPermission = true;
          
          // Unlike version 8.2, this update message goes to the WorkVisual log, and this version
          // never imports machine data during initialization.
          if (doUpdate)  // update was performed
          {
            // log message about safety config data format update, but not during initial loading!
            this.safetyConfigWorkVisualMessageLog.AddInfo("SafetyConfigFormatUpdated", this.Mediator.DeviceController.FirmwareVersion ?? string.Empty);
          }

          // create the view model (表示用viewmodelへの翻訳)
          if (this.DeviceManagementViewModel == null)
          {
            // The bus description must be loaded into the data before the page view model is built
            // over it.
            this.DeviceManagementData.Update(CreateBusDescriptionParser(this.SafetyApplicationEnvironment, this.DeviceController));
            this.DeviceManagementViewModel = new DeviceManagementWorkVisualVM(this.DeviceManagementData);
          }

          //Register BusSynchronization Event
          if (this.BusSynchronizationService != null)
          {
            // Added on every successful initialization and removed in Uninitialize; initializing
            // twice without an Uninitialize attaches it twice.
            this.BusSynchronizationService.BusSynchronized += this.OnBusSynchronized;
          }
        }
        catch (SafetyConfigException ex)
        {
          // A localized exception is kept as is; anything else is wrapped as an internal view
          // model error.
          this.LastException = ex.IsLocalized ? ex : new SafetyConfigException(SafetyConfigExceptionType.ErrorCreatingViewModelInternal, ex);
        }
        catch (System.Exception ex)
        {
          this.LastException = new SafetyConfigException(SafetyConfigExceptionType.ErrorCreatingViewModelInternal, ex);
        }

        SCHelpers.Trace.WriteLine(TraceEventType.Verbose, "SafetyConfigWorkVisualVM state: " + this.State);

        // Failures are thrown again only after the state is set to Error and the common page is
        // disposed.
        if (this.LastException != null)
        {
          // viewmodel initialization has failed if we got an exception, cleanup
          this.State = SafetyConfigState.Error;

          this.CommonPageViewModel?.Dispose();
          throw this.LastException;
        }
      }
    }
    #endregion
    #region Public properties for binding
    /// <summary>
    /// Gets the viewmodel of the common dialog page
    /// </summary>
    public CommonPageViewModel CommonPageViewModel
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets the viewModel of WorkVisual Device Management Page
    /// </summary>
    public IDeviceManagementWorkVisualVm DeviceManagementViewModel
    {
      get
      {
        return this.deviceManagementViewModel;
      }

      set
      {
        if (value != this.deviceManagementViewModel)
        {
          this.deviceManagementViewModel = value;
          this.FirePropertyChanged("DeviceManagementViewModel");
        }
      }
    }
    #endregion

    /// <summary>
    /// Gets the bus synchronization service.
    /// </summary>
    private IBusSynchronization BusSynchronizationService
    {
      get
      {
        if (this.busSynchronizationService == null)
        {
          this.busSynchronizationService = this.GetService(typeof(IBusSynchronization)) as IBusSynchronization;
        }

        return this.busSynchronizationService;
      }
    }


    #region Overrides
    /// <summary>
    /// Dispose internal resources.
    /// </summary>
    /// <param name="disposing">true if disposing</param>
    protected override void Dispose(bool disposing)
    {
      using (SCHelpers.CreateBracket("Dispose safety config view model"))
      {
        if (disposing)
        {
          // Managed resources are disposed only when disposing; the field is cleared in both
          // cases.
          this.workVisualResources?.Dispose();
        }

        this.workVisualResources = null;

        base.Dispose(disposing);
      }
    }

    protected override void OnActivate()
    {
      var stopwatch = System.Diagnostics.Stopwatch.StartNew();
      SCHelpers.TraceVerbose("Activate safety config -> Refresh safety data");
      // Synchronization needs a mediator and is skipped without one. Because it runs before the
      // base activation, the bus data is refreshed first.
      if (this.Mediator != null)
      {
            this.BusSynchronizationService?.Synchronize();
      }

      // The axis and space data are updated after the base activation, and only when they have the
      // concrete types checked below.
      base.OnActivate();

      // update axis and spaces if needed
      (this.AxisData as AxisMonitoring)?.Update();
      (this.SpaceData as SpaceData)?.Update();
      stopwatch.Stop();
      SCHelpers.TraceVerbose("Safety data refreshed in {0} ms.", stopwatch.Elapsed.TotalMilliseconds);
    }

    /// <summary>
    ///  Handles culture change events.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="args">CultureChangedEventArgs</param>
    protected override void OnCultureChanged(object sender, CultureChangedEventArgs args)
    {
      base.OnCultureChanged(sender, args);
      // The resource strings depend on the culture, so bindings must read them again.
      this.FirePropertyChanged("WorkVisualResources");
    }

    protected override void OnDisconnecting()
    {
    }

    /// <summary>
    /// Uninitializes the viewmodel
    /// </summary>
    /// <param name="keepDataModel">If set to true the data model will not be uninitialized.</param>
    protected override void Uninitialize(bool keepDataModel)
    {
      base.Uninitialize(keepDataModel);

      // Reading BusSynchronizationService here may resolve the service.
      this.CommonPageViewModel?.Dispose();

      // unregister bus synchronized event
      if (this.BusSynchronizationService != null)
      {
        this.BusSynchronizationService.BusSynchronized -= this.OnBusSynchronized;
      }

      if (!keepDataModel)
      {
        // Torn down only when the data model is not kept.
        this.CloseDeviceManagementViewModel();
      }

      if (this.safetyOptionManagement != null)
      {
        this.safetyOptionManagement.SafetyOptionsChanged -= this.OnSafetyOptionsChanged;
        this.safetyOptionManagement = null;
      }
    }
    #endregion

    private void CloseDeviceManagementViewModel()
    {
      // Disposed only when it implements IDisposable; setting the view model to null raises a
      // change notification.
      var disposable = this.DeviceManagementData as IDisposable;
      disposable?.Dispose();

      this.DeviceManagementViewModel = null;
    }

    private CommonPageViewModel GenerateCommonPageViewModel()
    {
      // The previous page is disposed before it is replaced.
      this.CommonPageViewModel?.Dispose();
      return new CommonPageViewModel(this);
    }

    /// <summary>
    /// Called when the Bus was synchronized.
    /// Updates all the data in the safety configuration.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="BusSynchronizationEventArgs"/> instance containing the event data.</param>
    private void OnBusSynchronized(object sender, BusSynchronizationEventArgs e)
    {
      (this.CommonData as ICommonSafetyDataInternal)?.Update();

      // Skipped when no device management data exists.
      this.DeviceManagementData?.Update(CreateBusDescriptionParser(this.SafetyApplicationEnvironment, this.DeviceController));

      this.FirePropertyChanged("CurrentConfigData");
    }
  }
}
