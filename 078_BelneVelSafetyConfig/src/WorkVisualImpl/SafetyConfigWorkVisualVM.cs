/*
 * Adapts the shared safety-configuration view model to one host environment. It loads and
 * initializes the configuration through the mediator, builds two page sub-view-models and a
 * device-management view model, and refreshes them on activation, save and bus synchronization.
 * InitSafetyConfig must run before the operations that require the Ok state (export, machine-data
 * import, editor creation), because each of them checks that state first. Any failure during
 * initialization sets the Error state, disposes the sub-view-models and is rethrown. Uninitialize
 * undoes the subscriptions and disposals made during initialization.
 */
using BelneVel.Atoms;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Common.Attributes;
using BelneVel.Common.ViewModel;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.MachineData;
using BelneVel.SafetyConfig.SafetyProducts;
using BelneVel.SafetyConfig.ViewModel;
using BelneVel.SafetyConfig.ViewModel.AxisMonitoringModel;
using BelneVel.SafetyConfig.ViewModel.CommonDataModel;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Model;
using BelneVel.SafetyConfig.ViewModel.SpaceMonitoringModel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace BelneVel.SafetyConfig.WorkVisualImpl
{
	/// <summary>
	/// This class is the FDT part of the view model for safety config.
	/// It is used to trigger all actions that the user triggers in WorkVisual.
	/// </summary>
	public class SafetyConfigWorkVisualVM
		: ViewModel.SafetyConfigBaseVM
		, ISafetyConfigWorkVisualVM
	{
        #region Ã..ctor

		/// <summary>
		/// Both message loggers are required and are null-checked here; the other dependencies are
		/// passed straight to the base class.
		/// </summary>
		public SafetyConfigWorkVisualVM(
			ISafetyApplicationEnvironment safetyApplicationEnvironment,
			IDataModelBuilder dataModelBuilder,
			ISafetyPlausibilityEngineBuilder plausibilityEngineBuilder,
			ICommunicationInterface communicationInterface,
			BelneVel.CoreUtil.Logging.IMessageLogger safetyConfigCommonMessageLog,
			BelneVel.CoreUtil.Logging.IMessageLogger safetyConfigWorkVisualMessageLog)
			: base(safetyApplicationEnvironment, dataModelBuilder, plausibilityEngineBuilder, communicationInterface)
        {
            this.safetyConfigCommonMessageLog = safetyConfigCommonMessageLog ?? throw new ArgumentNullException(nameof(safetyConfigCommonMessageLog));
            this.safetyConfigWorkVisualMessageLog = safetyConfigWorkVisualMessageLog ?? throw new ArgumentNullException(nameof(safetyConfigWorkVisualMessageLog));
        }

        #endregion Ã..ctor

        #region Ã–ffentliches Attribut

		/// <summary>
		/// The four Installed overrides return the matching Option property; the PropertyDependsOn
		/// attribute on each names the option it is read from.
		/// </summary>
		[PropertyDependsOn(new[] { nameof(SafeOperationOption) })]
		public override bool SafeOperationInstalled
        {
            get { return SafeOperationOption; }
        }

        [PropertyDependsOn(new[] { nameof(SafeRangeMonitoringOption) })]
        public override bool SafeRangeMonitoringInstalled
        {
            get { return SafeRangeMonitoringOption; }
        }

        [PropertyDependsOn(new[] { nameof(SafeSingleBrakeOption) })]
        public override bool SafeSingleBrakeInstalled
        {
            get { return SafeSingleBrakeOption; }
        }

        [PropertyDependsOn(new[] { nameof(SafeVelocityMonitoringOption) })]
        public override bool SafeVelocityMonitoringInstalled
        {
            get { return SafeVelocityMonitoringOption; }
        }

        public BelneVel.Common.ResourceAccess.IIndexedResourceAccessor WorkVisualResources
		{
			get
			{
				// The accessor is created on first access and then cached; Dispose sets the field
				// back to null, so a later access builds a new one.
				return workVisualResources ?? (workVisualResources = new BelneVel.Common.ResourceAccess.FrameworkResourceAccessor("SafetyConfigWorkVisual", false));
			}
		}

		#endregion Ã–ffentliches Attribut

		#region Ã–ffentliche Methoden
		public override void CheckForParameterUpdates()
		{
			base.CheckForParameterUpdates();
			// Warnings from the base update check, held in ParameterUpdateResult, are sent to the
			// common message log.
			this.DisplayWarnings(safetyConfigCommonMessageLog, ParameterUpdateResult);
		}

        public void ExportSafetyProjectToZip(string filePath)
        {
            // Export is only allowed in the Ok state, and the state is checked before the mediator
            // is used.
            AssertViewModelState(SafetyConfigState.Ok);

            Mediator.ExportSafetyProjectToZip(filePath);
        }

        /// <summary>
        /// WorkVisual specific import of MADAs.
        /// </summary>

		public void ImportMachineDataFromObjectStore()
		{
			AssertViewModelState(SafetyConfigState.Ok);

			// The extracted directory is disposed when the using block ends, whether the import
			// succeeds, returns early or throws.
			using (var madaDirectoryResource = Mediator.ExtractMada())
			{
			    if (madaDirectoryResource == null)
			    {
                    throw new SafetyConfigException(SafetyConfigExceptionType.MachineDataExtractFailed);
			    }

				// Machine data is read from the R1 subfolder and computer configuration from the
				// Config subfolder of the extracted directory.
				string machineData = Path.Combine(madaDirectoryResource.DirectoryPath, "R1");
				string computerData = Path.Combine(madaDirectoryResource.DirectoryPath, "Config");

			    // The motor directories are created before the import, which reads from the same
			    // extracted directory.
			    MadaExtractor.CreateMotorDirectories(madaDirectoryResource);

                try
                {
                    ImportMachineData(machineData, computerData);
                    return;
                }
                catch (SafetyConfigException e)
                {
                    // An incompatible safety board version is the only import failure that is
                    // logged as an error and swallowed; every other SafetyConfigException is
                    // rethrown to the caller.
                    if (e.ExceptionType == SafetyConfigExceptionType.MachineDataImportFailedIncompatibleSafetyBoardVersion)
                    {
                        safetyConfigWorkVisualMessageLog.AddError(e);
                        return;
                    }

                    throw;
                }
			}
		}

		public override void ImportMachineData(string dataDirectory, string configDirectory)
		{
			base.ImportMachineData(dataDirectory, configDirectory);
			// The success message is logged only when the base import returns without throwing,
			// and it carries the device controller's display name.
			safetyConfigWorkVisualMessageLog.AddInfo("MadaImportSuccessfull",
				Mediator.DeviceController.DisplayName);
		}

		public UserControl CreateEditorWindow()
		{
			AssertViewModelState(SafetyConfigState.Ok);
			return new SafetyConfig.WorkVisualView.EditorWindow();
		}

		public override void InitSafetyConfig(ISafetyConfigMediator mediator, SafetyProducts.ISafetyProductService safetyProductService, MachineData.ISafetyMachineDataService safetyMachineDataService)
		{
			// safetyMachineDataService is not checked here; it is passed on unchanged.
			if (mediator == null) { throw new ArgumentNullException("mediator"); }
			if (safetyProductService == null) { throw new ArgumentNullException("safetyProductService"); }
			// The data is loaded before IsProjectUpdateNeeded is read, so the doUpdate flag
			// reflects the configuration that was just loaded.
			mediator.LoadSafetyConfigData();
			InitSafetyConfig(mediator, mediator.IsProjectUpdateNeeded, safetyProductService, safetyMachineDataService);
		}

		public override void InitSafetyConfig(
			ISafetyConfigMediator mediator,
			bool doUpdate,
			ISafetyProductService safetyProductService,
			ISafetyMachineDataService safetyMachineDataService)
		{
#pragma warning disable S3417
            Common.SCHelpers.Trace.WriteLine(TraceEventType.Verbose, "Initializing WorkVisual viewmodel...");
			// The safety config language is set to the current thread culture before
			// initialization can produce any localized messages.
			SafetyConfig.Common.LanguageSupport.Instance.CurrentLanguage = System.Globalization.CultureInfo.CurrentCulture;
#pragma warning restore S3417

			try
			{
				// The handler is attached only around the base initialization, so axis values
				// reset to default while loading are reported as warnings through it.
				AxisValueSetToDefaultEvent += OnAxisValueSetToDefaultWov;
				base.InitSafetyConfig(mediator, doUpdate, safetyProductService, safetyMachineDataService);
				AxisValueSetToDefaultEvent -= OnAxisValueSetToDefaultWov;

				// Option management is created once and kept across repeated initializations until
				// Uninitialize disposes it and clears the field.
				if (safetyOptionManagement == null)
				{
					safetyOptionManagement = new SafetyOptionManagement(DeviceController);
					safetyOptionManagement.SafetyOptionsChanged += OnSafetyOptionsChanged;
				}

				// The sub-view-models are rebuilt on every initialization, and each Generate
				// method disposes the previous instance first.
				GenerateSubViewModels(SafetyProductService, safetyOptionManagement);

				HasSafeOperationPermission = true;

				if (doUpdate)
				{
					// This is logged only when the loaded project needed a format update; a null
					// firmware version is logged as an empty string.
					safetyConfigWorkVisualMessageLog.AddInfo("SafetyConfigFormatUpdated",
						Mediator.DeviceController.FirmwareVersion ?? string.Empty);
				}

				// The view model survives an Uninitialize with keepDataModel true, so it is only
				// created when it is absent; its data is refreshed from a bus description parser
				// before the view model is built.
				if (DeviceManagementViewModel == null)
				{
					DeviceManagementData.Update(SafetyConfigBaseVMBase.CreateBusDescriptionParser(SafetyApplicationEnvironment, DeviceController));
					DeviceManagementViewModel = new DeviceManagementWorkVisualVM(DeviceManagementData);
				}

				// Set only after initialization, so mastering-type changes from here on are
				// written to the change log.
				LogMasteringTypeChange = true;

				if (BusSynchronizationService != null)
				{
					// This handler is removed again in Uninitialize.
					BusSynchronizationService.BusSynchronized += OnBusSynchronized;
				}

                    BrakeBeforeRestrictedAreasData?.UpdateBrakingBeforeParameters();
			}
			catch (SafetyConfigException exception)
			{
				// Localized exceptions are kept as they are; all other exceptions are wrapped as
				// ConfigurationFileInitializationFailed.
				LastException = exception.IsLocalized ? exception : new SafetyConfigException(SafetyConfigExceptionType.ConfigurationFileInitializationFailed, exception);
			}
			catch (Exception exception)
			{
				LastException = new SafetyConfigException(SafetyConfigExceptionType.ConfigurationFileInitializationFailed, exception);
			}

			Common.SCHelpers.Trace.WriteLine(TraceEventType.Verbose, "SafetyConfigWorkVisualVM state: " + State);
			// Any LastException present at this point switches the state to Error, releases the
			// sub-view-models and is rethrown.
			if (LastException != null)
			{
				State = SafetyConfigState.Error;
				DisposeSubViewModels();
				throw LastException;
			}
		}
        #endregion Ã–ffentliche Methoden

        #region Ã–ffentliche Attribute

        /// <summary>
        /// The current cell of this device
        /// </summary>
        public ICell TheCell { get; set; }

        public CommonPageViewModel CommonPageViewModel { get; private set; }

        public IDeviceManagementWorkVisualVm DeviceManagementViewModel
        {
            get
            {
                return deviceManagementViewModel;
            }
            set
            {
                // The property change is raised only when a different instance is assigned,
                // including null from CloseDeviceManagementViewModel.
                if (value != deviceManagementViewModel)
                {
                    deviceManagementViewModel = value;
                    FirePropertyChanged(nameof(DeviceManagementViewModel));
                }
            }
        }

        public GlobalParametersViewModel GlobalParametersViewModel { get; private set; }

        #endregion Ã–ffentliche Attribute

        #region Private Methoden

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                workVisualResources?.Dispose();
            }

            // The field is cleared on both paths, so the lazy WorkVisualResources property builds
            // a new accessor instead of returning the disposed one.
            workVisualResources = null;

            base.Dispose(disposing);
        }

        protected override void OnActivate()
        {
            var timer = Stopwatch.StartNew();
            Common.SCHelpers.TraceVerbose("Activate safety config -> Refresh safety data");
            // Bus synchronization runs only once a mediator is set, and always before the base
            // activation.
            if (Mediator != null)
            {
                BusSynchronizationService?.Synchronize(); // refresh device configurations
            }

            // After the base activation, axis and space data are updated only when they are the
            // concrete AxisMonitoring and SpaceData types; the braking-before parameters are
            // recomputed last.
            base.OnActivate();

            (AxisData as AxisMonitoring)?.Update();
            (SpaceData as SpaceData)?.Update();
            BrakeBeforeRestrictedAreasData.UpdateBrakingBeforeParameters();

            timer.Stop();
            // The elapsed time is traced in milliseconds.
            Common.SCHelpers.TraceVerbose("Safety data refreshed in {0} ms.", timer.Elapsed.TotalMilliseconds);
        }

        protected override void OnCultureChanged(object sender, BelneVel.Common.ResourceAccess.CultureChangedEventArgs args)
        {
            base.OnCultureChanged(sender, args);

            // Raising this change makes bindings read WorkVisualResources again, so its texts
            // follow the new culture.
            FirePropertyChanged(nameof(WorkVisualResources));
        }

        /// <summary>
        /// Overrides the base behavior with no action when disconnecting.
        /// </summary>
        protected override void OnDisconnecting()
        {
        }

        /// <summary>
        /// When external confirmation is selected in interactive mode, the user is asked to
        /// confirm. Cancel resets the value to default and reapplies the parameter through the
        /// dispatcher, and that change is not logged. Every other change is recorded in a single
        /// change-log entry for global parameters.
        /// </summary>
        protected override void OnMasteringTypeValueChanged(object sender, EventArgs e)
        {
            bool isUserInteractionEnabled;
            var conData = CommonData;
            CommonParamData commonData = conData as CommonParamData;
            if (commonData == null)
            {
                return;
            }

            // The dialog can only appear in the WorkVisual environment; anywhere else the else
            // branch below turns logging on.
            isUserInteractionEnabled = SafetyApplicationEnvironment.LandaliaEnvironment == LandaliaEnvironment.WorkVisual;
            if ((ComponentFramework.UserInteractive) &&
                (commonData.MasteringType.CurrentEnumValue.Value == MasteringTypeExternalConfirmationId))
            {
                string captionStr = Resources.Strings["SafetyConfigActivateExternalMasteringCaption"];
                string messageStr = Resources.Strings["SafetyConfigActivateExternalMasteringMessage"];
                if (
                   (isUserInteractionEnabled) &&
                   (MessageBox.Show(messageStr, captionStr, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) != MessageBoxResult.OK))
                {
                    // Logging stays off until a later confirmation or a new initialization sets it
                    // back to true.
                    LogMasteringTypeChange = false;

                    commonData.MasteringType.ToDefault();

                    // BeginInvoke queues the parameter update on the notifier's dispatcher, so it
                    // runs after this handler returns rather than inside it.
                    var dispatcher = GetNotifier(true).Dispatcher;
                    dispatcher.BeginInvoke(new Action(() =>
                    {
                        commonData.UpdateMasteringtypeParameter(Mediator.ParameterAccess, Mediator.Data);
                    }));
                }
                else
                {
                    LogMasteringTypeChange = true;
                }
            }

            if (LogMasteringTypeChange)
            {
                // The first logged change creates the entry and later changes update the same one,
                // so repeated changes produce only one change-log entry.
                if (commonData.GlobalParameterEntry == null)
                {
                    commonData.GlobalParameterEntry = commonData.MetadataAccess.ChangeLog.Add("ChangeLog_GlobalParameterChanged");
                }
                else
                {
                    commonData.MetadataAccess.ChangeLog.Update(commonData.GlobalParameterEntry);
                }
            }

            // Raised on every call that passes the CommonParamData check, whether the change was
            // accepted or reset.
            FirePropertyChanged("ExternalMasteringEnabled");
        }

        protected override void OnSaved()
        {
            // After a save, the same axis, space and braking-before refresh runs as on activation.
            base.OnSaved();

            (AxisData as AxisMonitoring)?.Update();
            (SpaceData as SpaceData)?.Update();
            BrakeBeforeRestrictedAreasData.UpdateBrakingBeforeParameters();
        }

        protected override void Uninitialize(bool keepDataModel)
        {
            // The base uninitialization runs first; then the sub-view-models are disposed and the
            // bus handler is removed.
            base.Uninitialize(keepDataModel);
            DisposeSubViewModels();

            if (BusSynchronizationService != null)
            {
                BusSynchronizationService.BusSynchronized -= OnBusSynchronized;
            }

            // The device-management view model and its data are kept when the data model is kept,
            // which is why initialization creates it only when it is null.
            if (!keepDataModel)
            {
                CloseDeviceManagementViewModel();
            }

            // The handler is removed before disposal, and the field is cleared so the next
            // initialization creates a new instance.
            if (safetyOptionManagement != null)
            {
                safetyOptionManagement.SafetyOptionsChanged -= OnSafetyOptionsChanged;
                (safetyOptionManagement as IDisposable)?.Dispose();
                safetyOptionManagement = null;
            }
        }
        #endregion Private Methoden

        #region Hilfsmethoden

        private void CloseDeviceManagementViewModel()
        {
            if (DeviceManagementData != null)
            {
                (DeviceManagementData as IDisposable)?.Dispose();
            }
            // Setting null raises a property change and lets the next InitSafetyConfig build a new
            // view model.
            DeviceManagementViewModel = null;
        }

        private void DisposeSubViewModels()
        {
            // The properties are not cleared here; the next GenerateSubViewModels replaces them.
            CommonPageViewModel?.Dispose();
            GlobalParametersViewModel?.Dispose();
        }

        private CommonPageViewModel GenerateCommonPageViewModel()
        {
            CommonPageViewModel?.Dispose();
            return new CommonPageViewModel(this);
        }

        private GlobalParametersViewModel GenerateGlobalParametersViewModel(
            ISafetyProductService optionInformationProvider,
            ISafetyOptionManagement eventProvider)
        {
            GlobalParametersViewModel?.Dispose();
            return new GlobalParametersViewModel(this, optionInformationProvider, eventProvider);
        }

        /// <summary>
        /// The common page is built first, then global parameters, which receive the product
        /// service for option information and option management for change events.
        /// </summary>
        private void GenerateSubViewModels(ISafetyProductService optionInformationProvider, ISafetyOptionManagement eventProvider)
        {
            CommonPageViewModel = GenerateCommonPageViewModel();
            GlobalParametersViewModel = GenerateGlobalParametersViewModel(optionInformationProvider, eventProvider);
        }

        private void OnAxisValueSetToDefaultWov(object sender, Common.EventArgs<ILocalizedMessage> setToDefaultInfo)
		{
            // Null event args or a null message are ignored; a single message is wrapped in a list
            // for DisplayWarnings.
            if (setToDefaultInfo?.Value != null)
            {
                DisplayWarnings(safetyConfigCommonMessageLog, new List<ILocalizedMessage>{ setToDefaultInfo.Value });
            }
        }

        /// <summary>
        /// After each bus synchronization, common data and device-management data are refreshed and
        /// bindings to CurrentConfigData are notified.
        /// </summary>
        private void OnBusSynchronized(object sender, BusSynchronizationEventArgs e)
        {
            (CommonData as ICommonSafetyDataInternal)?.Update();
            DeviceManagementData?.Update(SafetyConfigBaseVMBase.CreateBusDescriptionParser(SafetyApplicationEnvironment, DeviceController));
            FirePropertyChanged(nameof(CurrentConfigData));
        }

        private IBusSynchronization BusSynchronizationService
        {
            // Resolved through GetService and cached; a null result or a result of another type
            // leaves the field null, which callers test, and the lookup is retried on the next
            // access.
            get { return busSynchronizationService ?? (busSynchronizationService = GetService(typeof(IBusSynchronization)) as IBusSynchronization); }
        }

        /// <summary>
        /// Written by InitSafetyConfig and by the confirmation dialog, and read in
        /// OnMasteringTypeValueChanged to decide whether to log.
        /// </summary>
        private bool LogMasteringTypeChange { get; set; }

        #endregion Hilfsmethoden

        #region Datafields

        private IBusSynchronization busSynchronizationService = null;
        private IDeviceManagementWorkVisualVm deviceManagementViewModel;
        private ISafetyOptionManagement safetyOptionManagement = null;
        private BelneVel.Common.ResourceAccess.FrameworkResourceAccessor workVisualResources;
        private readonly BelneVel.CoreUtil.Logging.IMessageLogger safetyConfigCommonMessageLog;
        private readonly BelneVel.CoreUtil.Logging.IMessageLogger safetyConfigWorkVisualMessageLog;

        #endregion Datafields
    }
}
