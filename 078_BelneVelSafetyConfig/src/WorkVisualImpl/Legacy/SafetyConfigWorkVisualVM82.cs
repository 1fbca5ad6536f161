using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.Safety;
using BelneVel.Atoms;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Logging;
using BelneVel.Common.Attributes;
using BelneVel.Common.ResourceAccess;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.DirectoryResource;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.MachineData;
using BelneVel.SafetyConfig.SafetyProducts;
using BelneVel.SafetyConfig.ViewModel;
using BelneVel.SafetyConfig.ViewModel.CommonDataModel;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.WorkVisualView;

namespace BelneVel.SafetyConfig.WorkVisualImpl.Legacy
{
  /// <summary>
  /// This class keeps the runtime safety configuration data (version 8.2).
  /// </summary>
  public class SafetyConfigWorkVisualVM82 : SafetyConfigBaseVM82, ISafetyConfigWorkVisualVM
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
    /// model is closed, so a later initialization reuses the same device management page.
    /// </summary>
    private IDeviceManagementWorkVisualVm deviceManagementViewModel;
   
    /// <summary>
    /// Created once on the first initialization; its SafetyOptionsChanged handler is added there
    /// and removed again in Uninitialize, so the two must stay paired.
    /// </summary>
    private ISafetyOptionManagement safetyOptionManagement;

    /// <summary>
    /// Resource accessor for safety config WorkVisual.
    /// </summary>
    private FrameworkResourceAccessor workVisualResources;

    /// <summary>
    /// Initializes a new instance of the SafetyConfigWorkVisualVM82 class.
    /// </summary>
    /// <param name="safetyApplicationEnvironment">The safety application environment.</param>
    /// <param name="dataModelBuilder">The data model builder.</param>
    /// <param name="plausibilityEngineBuilder">The plausibility engine builder.</param>
    /// <param name="safetyConfigCommonMessageLog">The message logger for safety config (common log).</param>
    /// <param name="safetyConfigWorkVisualMessageLog">The message logger for safety config WorkVisual (WorkVisual log).</param>
    public SafetyConfigWorkVisualVM82(
                                      ISafetyApplicationEnvironment safetyApplicationEnvironment,
                                      IDataModelBuilder dataModelBuilder,
                                      ISafetyPlausibilityEngineBuilder plausibilityEngineBuilder,
                                      IMessageLogger safetyConfigCommonMessageLog,
                                      IMessageLogger safetyConfigWorkVisualMessageLog)
      : base(safetyApplicationEnvironment, dataModelBuilder, plausibilityEngineBuilder)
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
        // no activation code for 8.2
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
    /// Gets the resources needed by WorkVisual.
    /// </summary>
    public IIndexedResourceAccessor WorkVisualResources
    {
      get
      {
        // Created lazily on first read and kept until Dispose, which disposes it and sets it back
        // to null; a read after that creates a fresh accessor.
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

      // Warnings from the parameter check go to the common log, not the WorkVisual log, and the
      // base call runs first so that ParameterUpdateResult holds its outcome.
      DisplayWarnings(this.safetyConfigCommonMessageLog, this.ParameterUpdateResult);  // this is the common message log
    }
    
    /// <summary>
    /// Imports data from the currently activated controller into the viewmodel.
    /// </summary>
    public void ImportMachineDataFromObjectStore()
    {
      // Only allowed in the Ok state; during initialization this is called after the base
      // initialization has run.
      this.AssertViewModelState(SafetyConfigState.Ok);

      // The extracted directory is disposed when the using block ends, so the import must finish
      // inside this block.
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

        // The R1 and Config subfolders come from the extracted directory; the import must run only
        // after the motor directories exist.
        this.ImportMachineData(moduleDataDirectory, configurationFilesDirectory);
      }
    }
    

    /// <summary>
    /// Exports the safety project through the mediator; only allowed when the view model is in the
    /// Ok state.
    /// </summary>
    public void ExportSafetyProjectToZip(string filePath)
    {
      this.AssertViewModelState(SafetyConfigState.Ok);
      this.Mediator.ExportSafetyProjectToZip(filePath);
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
      // The success message is written only after the base import returns without an exception; a
      // failed import writes nothing to this log.
      this.safetyConfigWorkVisualMessageLog.AddInfo("MadaImportSuccessfull", this.Mediator.DeviceController.DisplayName); // this is WorkVisual related log
    }

    /// <summary>
    /// Creates an editor window for safety configuration.
    /// </summary>
    /// <returns>The created user control.</returns>
    public UserControl CreateEditorWindow()
    {
      this.AssertViewModelState(SafetyConfigState.Ok);
      // Each call returns a new editor window; only allowed in the Ok state.
      return new EditorWindow82();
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

      // The data must be loaded before IsProjectUpdateNeeded is read, because that flag decides
      // whether the format update runs and gets logged.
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
      SCHelpers.Trace.WriteLine(TraceEventType.Verbose, "Initializing WorkVisual viewmodel...");

      // ensure that Data model uses proper localization
      LanguageSupport.Instance.CurrentLanguage = CultureInfo.CurrentCulture;

      try 
      {
        // note that we have no safety configuration data yet, if we load data from an existing Object Store project.
        base.InitSafetyConfig(mediator, doUpdate, safetyProductService, safetyMachineDataService);

        if (this.safetyOptionManagement == null)
        {
          // Guarded by the null check so that a second initialization does not add another
          // SafetyOptionsChanged handler.
          this.safetyOptionManagement = new SafetyOptionManagement(this.DeviceController);
          this.safetyOptionManagement.SafetyOptionsChanged += this.OnSafetyOptionsChanged;
        }

        // generate viewmodels derived from data model 
        this.CommonPageViewModel = this.GenerateCommonPageViewModel();

        // This editor always grants safe operation permission.
        this.HasSafeOperationPermission = true;

        bool existsProjectInObjectStore = mediator.ExistsProjectInObjectStore;
        // The format update is logged only when doUpdate is set; in this class that message goes
        // to the common log.
        if (doUpdate)  // update was performed
        {
          // log message about safety config data format update, but not during initial loading!
          this.safetyConfigCommonMessageLog.AddInfo("SafetyConfigFormatUpdated", this.Mediator.DeviceController.FirmwareVersion ?? string.Empty);
        }
        
        // Import the machine data if it is not available yet
        if ((!existsProjectInObjectStore && this.Mediator.Data.Version == 0) || !this.CheckMachineData())
        {
          this.ImportMachineDataFromObjectStore();  // initially import MADA into our Data model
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
          // The handler is added on every successful initialization; Uninitialize removes it.
          // Initializing twice without an Uninitialize in between would attach it twice.
          this.BusSynchronizationService.BusSynchronized += this.OnBusSynchronized;
        }
      }
      catch (SafetyConfigException ex)
      {
        // A localized exception is kept as is; anything else is wrapped so callers always get a
        // SafetyConfigException.
        this.LastException = ex.IsLocalized ? ex : new SafetyConfigException(SafetyConfigExceptionType.ErrorCreatingViewModelInternal, ex);
      }
      catch (System.Exception ex)
      {
        this.LastException = new SafetyConfigException(SafetyConfigExceptionType.ErrorCreatingViewModelInternal, ex);
      }

      SCHelpers.Trace.WriteLine(TraceEventType.Verbose, "SafetyConfigWorkVisualVM state: " + this.State);

      // All failures are caught above and thrown again here, after the state is set to Error and
      // the common page is disposed.
      if (this.LastException != null)
      {
        // viewmodel initialization has failed if we got an exception, cleanup
        this.State = SafetyConfigState.Error;

        this.CommonPageViewModel?.Dispose();
        throw this.LastException;
      }
    }

    /// <summary>
    /// Saves changes
    /// </summary>
    public override bool Save()
    {
      bool changed = base.Save();

      if (changed)
      {
        // The snapshot is rebuilt only when the base save reports a change.
        this.CurrentConfigData = new CurrentConfigurationData82(this);
        this.FirePropertyChanged("CurrentConfigData");
      }

      // The ProfiSafe device is saved whether or not the base save reported a change.
      if (this.CommonData.IsProfiSafeInterface)
      {
        this.DeviceManagementData.SaveProfiSafeDevice();
      }

      return changed;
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
      if (disposing)
      {
        // Managed resources are disposed only when disposing; the field is cleared in both cases.
        this.workVisualResources?.Dispose();
      }

      this.workVisualResources = null;

      base.Dispose(disposing);
    }

    /// <summary>
    ///  Handles culture change events.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="args">CultureChangedEventArgs</param>
    protected override void OnCultureChanged(object sender, CultureChangedEventArgs args)
    {
      base.OnCultureChanged(sender, args);
      // The resource strings depend on the culture, so bindings to WorkVisualResources must read
      // them again.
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

      // Reading BusSynchronizationService here may resolve the service, even if it was never
      // resolved during initialization.
      this.CommonPageViewModel?.Dispose();

      // unregister bus synchronized event
      if (this.BusSynchronizationService != null)
      {
        this.BusSynchronizationService.BusSynchronized -= this.OnBusSynchronized;
      }

      if (!keepDataModel)
      {
        // The device management data and page are torn down only when the data model is not kept;
        // otherwise the next initialization reuses them.
        this.CloseDeviceManagementViewModel();
      }

      if (this.safetyOptionManagement != null)
      {
        this.safetyOptionManagement.SafetyOptionsChanged -= this.OnSafetyOptionsChanged;
        this.safetyOptionManagement = null;
      }
    }
    #endregion


    /// <summary>
    /// Perform checks, if MADA data for all axes really is  available.
    /// </summary>
    /// <returns>false if no axis data is available yet.</returns>
    private bool CheckMachineData()
    {
      // An empty axis list is treated as missing machine data, which makes initialization import
      // it.
      if (this.AxisData.AxesView.Count == 0)
      {
        // something is wrong with the machine data, not available yet
        return false;
      }

      return true;
    }


    private void CloseDeviceManagementViewModel()
    {
      // Disposed only when the data implements IDisposable; setting the view model to null raises
      // a change notification.
      var disposable = this.DeviceManagementData as System.IDisposable;
      disposable?.Dispose();

      this.DeviceManagementViewModel = null;
    }

    private CommonPageViewModel GenerateCommonPageViewModel()
    {
      // The previous page is disposed before it is replaced, so its resources are freed.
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

      // Skipped when no device management data exists; the common data is refreshed first.
      this.DeviceManagementData?.Update(CreateBusDescriptionParser(this.SafetyApplicationEnvironment, this.DeviceController));

      this.FirePropertyChanged("CurrentConfigData");
    }
  }
}
