/*
 * Edits the extra settings of the device controller that is currently selected in the domain
 * object store, and exposes them to a WPF view as bindable properties. Init picks the selected
 * controller, binds it and its active devices, fetches the CabCtrl parameter provider and the
 * measurement channel provider, and subscribes to DataChanged. Close undoes the binding and the
 * subscription. Nearly every getter dereferences selectedDeviceController, so Init must have found
 * a controller before the view reads anything. Settings stored in the controller's property tree
 * are written inside a committed transaction and then announced through FirePropertyChanged, while
 * others go through the providers. Visibility and enabled flags come from the firmware version,
 * network membership, attached robots and the chosen time-sync interface, and RefreshProperties
 * and RefreshTimeSyncProperties announce them again in bulk whenever the store reports a change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.DomainObjectAbstraction;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.Common.ViewModel;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;

namespace BelneVel.MadaConfig.ViewModel
{
    public class VMAdditionalSettingsEditor : ViewModelBase
    {
        /// <summary>
        /// Minimum versions for FirmwareVersionGreaterOrEqual. System.Version ranks a missing build
        /// part below zero, so a firmware string "8.3" equals Version83 but is below 8.3.0.
        /// </summary>
        private static readonly Version Version83 = new Version(8, 3);
        private static readonly Version Version837 = new Version(8, 3, 7);
        /// <summary>
        /// Paths into the controller's PropertiesRoot tree. The default counts below are returned
        /// only while the path is absent.
        /// </summary>
        private const string BasesCountProperty = "ToolBaseManagement/BasesCount";
        private const int DefaultBaseCount = 32;
        private const int DefaultToolsCount = 16;
        private const string IsTimeSyncMasterProperty = "TimeSyncSettings/IsMaster";
        private const string TimeSyncActivationProperty = "TimeSyncSettings/TimeSyncEnabled";
        private const string TimeSyncFastMeasurementInputNumberProperty = "TimeSyncSettings/FastMeasurementInputNumber";
        /// <summary>
        /// The three values that can be stored under TimeSyncInterfaceProperty. KSB is what the
        /// getter returns when nothing is stored.
        /// </summary>
        private const string TimeSyncInterfaceFastMeasurement = "FastMeasurement";
        private const string TimeSyncInterfaceKli = "KLI";
        private const string TimeSyncInterfaceKsb = "KSB";
        private const string TimeSyncInterfaceProperty = "TimeSyncSettings/TimeSyncInterface";
        private const string ToolCountProperty = "ToolBaseManagement/ToolsCount";
        private const string VlanTaggingActivationProperty = "TimeSyncSettings/VlanTaggingEnabled";
        /// <summary>
        /// These are resolved in the constructor. The other services are fetched lazily, and the
        /// providers are fetched in Init.
        /// </summary>
        private readonly IDomainObjectAbstractionFactory domainObjectManagerFactory;
        private readonly IServiceProvider serviceProvider;
        private readonly ITransactionService transactionService;
        private ICabCtrlParametersProvider cabCtrlParametersProvider;
        private ICabCtrlParamProviderFactory cabCtrlParamProviderFactory;
        private IDomainObjectAbstraction domainObjectManager;
        private bool measureChannelsEnabledOriginalValue;
        private IMeasurementChannelProvider measurementChannelProvider;
        private IMeasurementChannelProviderFactory measurementChannelProviderFactory;
        private IMessageLogger messageLogger;
        private IDeviceController selectedDeviceController;
        private IToolBaseManagement toolBaseManagementService;

        /// <summary>
        /// Only two services are resolved here and no controller is touched, so Init has to run
        /// before a view binds to the properties.
        /// </summary>
        public VMAdditionalSettingsEditor(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
            domainObjectManagerFactory = serviceProvider.GetService<IDomainObjectAbstractionFactory>();
            transactionService = serviceProvider.GetService<ITransactionService>();
        }

        /// <summary>
        /// Visible only while the controller has no network.
        /// TimeSyncControlledByRoboTeamTextBoxVisibility gives the opposite result.
        /// </summary>
        [UsedImplicitly]
        public Visibility AdditionalTimeSyncSettingsVisibility
        {
            get
            {
                if(CanActivateTimeSync)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of bases.
        /// </summary>
        public int BasesCount
        {
            // Falls back to DefaultBaseCount (32) only when the path is missing, so a stored 0 is
            // returned as 0.
            get
            {
                if(selectedDeviceController.PropertiesRoot.ContainsProperty(BasesCountProperty))
                {
                    return selectedDeviceController.PropertiesRoot.GetValue<int>(BasesCountProperty);
                }

                return DefaultBaseCount;
            }
            set
            {
                // Same pattern as the other tree-backed setters: write inside a transaction,
                // commit, then notify. No range check happens here; ValidateBasesCount holds that
                // rule.
                using(var tl = transactionService.GetTransaction())
                {
                    selectedDeviceController.PropertiesRoot.SetValue(BasesCountProperty, value);
                    tl.Commit();
                }

                FirePropertyChanged(nameof(BasesCount));
            }
        }

        public bool BrakeTestEnabled
        {
            get
            {
                // Reads false when the setting has never been stored.
                return selectedDeviceController.PropertiesRoot.GetValue("BrakeTestSettings/BrakeTestEnabled", false);
            }
            set
            {
                using(var tl = transactionService.GetTransaction())
                {
                    selectedDeviceController.PropertiesRoot.SetValue("BrakeTestSettings/BrakeTestEnabled", value);
                    tl.Commit();
                }

                FirePropertyChanged(nameof(BrakeTestEnabled));
            }
        }

        public bool CanActivateTimeSync
        {
            get
            {
                // Once the controller belongs to a network, time sync can no longer be activated
                // here, and TimeSyncActivation reads true whatever flag is stored.
                return selectedDeviceController.GetNetwork() == null;
            }
        }

        public bool CanEnableVlan
        {
            get
            {
                return TimeSyncActivation && CanActivateTimeSync;
            }
        }

        [UsedImplicitly]
        public bool CanSelectTimeSyncFastMeasurementChannel
        {
            get
            {
                // Needs the FastMeasurement interface, which CanSetAsMaster excludes, so these two
                // flags are never both true.
                return CanEnableVlan && SelectedTimeSyncInterface == TimeSyncInterfaceFastMeasurement;
            }
        }

        [UsedImplicitly]
        public bool CanSetAsMaster
        {
            get
            {
                return TimeSyncActivation && CanActivateTimeSync && SelectedTimeSyncInterface != TimeSyncInterfaceFastMeasurement;
            }
        }

        [UsedImplicitly]
        public bool ClimateDeviceEnabled
        {
            get
            {
                // Backed by the CabCtrl provider set up in GetDataProviders rather than by the
                // property tree, so this setter opens no transaction. RetroFitEnabled and
                // TrafoTempEnabled work the same way.
                return cabCtrlParametersProvider.ClimateDeviceMonitoring;
            }
            set
            {
                cabCtrlParametersProvider.ClimateDeviceMonitoring = value;
                FirePropertyChanged(nameof(ClimateDeviceEnabled));
            }
        }

        public bool CloseBrakesAtCommandEnd
        {
            get
            {
                // Read true when unset, like CloseBrakesAtPaused. CloseBrakesOfExtAxesSingle and
                // CloseBrakesTogether read false when unset.
                return selectedDeviceController.PropertiesRoot.GetValue("BrakeModeSettings/CloseBrakesAtCommandEnd", true);
            }
            set
            {
                using(var tl = transactionService.GetTransaction())
                {
                    selectedDeviceController.PropertiesRoot.SetValue("BrakeModeSettings/CloseBrakesAtCommandEnd", value);
                    tl.Commit();
                }

                FirePropertyChanged(nameof(CloseBrakesAtCommandEnd));
            }
        }

        public bool CloseBrakesAtPaused
        {
            get
            {
                return selectedDeviceController.PropertiesRoot.GetValue("BrakeModeSettings/CloseBrakesAtPaused", true);
            }
            set
            {
                using(var tl = transactionService.GetTransaction())
                {
                    selectedDeviceController.PropertiesRoot.SetValue("BrakeModeSettings/CloseBrakesAtPaused", value);
                    tl.Commit();
                }

                FirePropertyChanged(nameof(CloseBrakesAtPaused));
            }
        }

        public bool CloseBrakesOfExtAxesSingle
        {
            get
            {
                return selectedDeviceController.PropertiesRoot.GetValue("BrakeModeSettings/CloseBrakesOfExtAxesSingle", false);
            }
            set
            {
                using(var tl = transactionService.GetTransaction())
                {
                    selectedDeviceController.PropertiesRoot.SetValue("BrakeModeSettings/CloseBrakesOfExtAxesSingle", value);
                    tl.Commit();
                }

                FirePropertyChanged(nameof(CloseBrakesOfExtAxesSingle));
            }
        }

        public bool CloseBrakesTogether
        {
            get
            {
                return selectedDeviceController.PropertiesRoot.GetValue("BrakeModeSettings/CloseBrakesTogether", false);
            }
            set
            {
                using(var tl = transactionService.GetTransaction())
                {
                    selectedDeviceController.PropertiesRoot.SetValue("BrakeModeSettings/CloseBrakesTogether", value);
                    tl.Commit();
                }

                FirePropertyChanged(nameof(CloseBrakesTogether));
            }
        }

        public string ControllerName
        {
            get
            {
                return selectedDeviceController.DisplayName;
            }
        }

        public uint CycleTime
        {
            get
            {
                // The default of 4 equals the lower bound that ValidateCycleTime accepts.
                return selectedDeviceController.PropertiesRoot.GetValue("TransferIoApplication/CycleTime", 4u);
            }
            set
            {
                using(var tl = transactionService.GetTransaction())
                {
                    selectedDeviceController.PropertiesRoot.SetValue("TransferIoApplication/CycleTime", value);
                    tl.Commit();
                }

                FirePropertyChanged(nameof(CycleTime));
            }
        }

        public bool CycleTimeAutomatic
        {
            get
            {
                return selectedDeviceController.PropertiesRoot.GetValue("TransferIoApplication/CycleTimeAutomatic", false);
            }
            set
            {
                using(var tl = transactionService.GetTransaction())
                {
                    selectedDeviceController.PropertiesRoot.SetValue("TransferIoApplication/CycleTimeAutomatic", value);
                    tl.Commit();
                }

                // CycleTimeEnabled is derived from this flag, so both names are announced. Without
                // the second name the cycle time input would keep its old enabled state.
                FirePropertyChanged(nameof(CycleTimeAutomatic), nameof(CycleTimeEnabled));
            }
        }

        public bool CycleTimeEnabled
        {
            get
            {
                return !CycleTimeAutomatic;
            }
        }

        public Visibility InvisibleGreaterThan850
        {
            get
            {
                // Parses FirmwareVersion directly. Example: "8.4.2" is below 8.5.0, so the result
                // is Visible. "8.5" has no build part and also ranks below 8.5.0, so it is Visible
                // too.
                if(new Version(selectedDeviceController.FirmwareVersion) >= new Version(8, 5, 0))
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public bool IsTimeSyncMaster
        {
            get
            {
                return selectedDeviceController.PropertiesRoot.GetValue(IsTimeSyncMasterProperty, false);
            }
            set
            {
                using(var tl = transactionService.GetTransaction())
                {
                    selectedDeviceController.PropertiesRoot.SetValue(IsTimeSyncMasterProperty, value);
                    tl.Commit();
                }

                FirePropertyChanged(nameof(IsTimeSyncMaster));
            }
        }

        internal Version ControllerVersion
        {
            get
            {
                // Null when no controller is selected, because of the null-conditional call.
                return selectedDeviceController?.GetFirmwareVersion();
            }
        }

        private ICabCtrlParamProviderFactory CabCtrlParamProviderFactory
        {
            get
            {
                // Lazy lookup: the service is resolved on first use and then cached in its field.
                // DomainObjectAbstraction, MeasurementChannelProviderFactory and
                // ToolBaseManagementService follow the same pattern.
                return cabCtrlParamProviderFactory ??
                       (cabCtrlParamProviderFactory = serviceProvider.GetService<ICabCtrlParamProviderFactory>());
            }
        }

        private IDomainObjectAbstraction DomainObjectAbstraction
        {
            get
            {
                return domainObjectManager ?? (domainObjectManager = domainObjectManagerFactory.GetDomainObjectAbstraction());
            }
        }

        private bool HasRobotAttached
        {
            get
            {
                // True when any active device is a kinematic machine flagged IsRobot, or when the
                // firmware is older than 8.3. Example: "8.2" without a robot gives true, "8.3.1"
                // without a robot gives false. An empty firmware string counts as new, so then
                // only the robot check decides.
                return selectedDeviceController.ActiveDevices.OfType<IKinematicMachine>().Any(x => x.IsRobot)
                       | !FirmwareVersionGreaterOrEqual(Version83);
            }
        }

        private IMeasurementChannelProviderFactory MeasurementChannelProviderFactory
        {
            get
            {
                return measurementChannelProviderFactory ??
                       (measurementChannelProviderFactory =
                           serviceProvider.GetService<IMeasurementChannelProviderFactory>());
            }
        }

        private IMessageLogger MessageLogger
        {
            get
            {
                // Created on first use with a fixed category and a fixed resource set. Its
                // warnings use the key "FastMeasuringNoRobot".
                return messageLogger ?? (messageLogger =
                           new MessageLogger("CodeGeneration", "BelneVel.MadaConfig.Resources.CommonResources"));
            }
        }


        public bool MeasureChannelsControlEnabled
        {
            get
            {
                // Locked while FastMeasurement is the time-sync interface, because that interface
                // forces fast measurement on. Example: a robot with KLI gives true, and
                // FastMeasurement gives false.
                return HasRobotAttached && SelectedTimeSyncInterface != TimeSyncInterfaceFastMeasurement;
            }
        }

        public bool MeasureChannelsEnabled
        {
            get
            {
                return measurementChannelProvider.Enabled;
            }
            set
            {
                // Without a robot, the provider keeps its value and only a warning is logged. The
                // notification still fires, so a bound checkbox reads back the unchanged provider
                // value.
                if(HasRobotAttached)
                {
                    measurementChannelProvider.Enabled = value;
                }
                else
                {
                    MessageLogger.AddWarning("FastMeasuringNoRobot");
                }

                FirePropertyChanged(nameof(MeasureChannelsEnabled));
            }
        }

        public bool RetroFitEnabled
        {
            get
            {
                return cabCtrlParametersProvider.RetroFitActivated;
            }
            set
            {
                cabCtrlParametersProvider.RetroFitActivated = value;
                FirePropertyChanged(nameof(RetroFitEnabled));
            }
        }

        public int SelectedTimeSyncFastMeasurementChannel
        {
            get
            {
                // Defaults to input 7, one of the numbers offered by
                // TimeSyncFastMeasurementChannels.
                return selectedDeviceController.PropertiesRoot.GetValue<int>(TimeSyncFastMeasurementInputNumberProperty, 7);
            }
            set
            {
                using(var tl = transactionService.GetTransaction())
                {
                    selectedDeviceController.PropertiesRoot.SetValue(TimeSyncFastMeasurementInputNumberProperty, value);
                    tl.Commit();
                }

                // Announces the whole time-sync group, not just this property.
                RefreshTimeSyncProperties();
            }
        }

        public string SelectedTimeSyncInterface
        {
            get
            {
                return selectedDeviceController.PropertiesRoot.GetValue<string>(TimeSyncInterfaceProperty, TimeSyncInterfaceKsb);
            }
            set
            {
                // Read before the write so the branch below can tell that FastMeasurement is being
                // left.
                var previousInterface = SelectedTimeSyncInterface;
                using(var tl = transactionService.GetTransaction())
                {
                    selectedDeviceController.PropertiesRoot.SetValue(TimeSyncInterfaceProperty, value);
                    tl.Commit();
                }

                // Picking FastMeasurement as the time-sync interface forces master off and fast
                // measurement on. The previous MeasureChannelsEnabled value is stored first so it
                // can be put back when switching away from FastMeasurement. The saved value is only a
                // field and is not persisted, so after a restart or re-Init, switching away from
                // FastMeasurement restores false. Choosing FastMeasurement twice in a row
                // overwrites the saved value with true.
                if(TimeSyncInterfaceFastMeasurement == value)
                {
                    // Each assignment goes through its own setter, which opens a separate
                    // transaction or provider write and fires its own notification. Without a
                    // robot, the MeasureChannelsEnabled setter only logs a warning, so fast
                    // measurement stays as it was.
                    IsTimeSyncMaster = false;
                    measureChannelsEnabledOriginalValue = MeasureChannelsEnabled;
                    MeasureChannelsEnabled = true;
                }
                else if(previousInterface == TimeSyncInterfaceFastMeasurement)
                {
                    MeasureChannelsEnabled = measureChannelsEnabledOriginalValue;
                }

                RefreshTimeSyncProperties();
            }
        }

        public double TestCycleTime
        {
            get
            {
                // Reads 46.0 when the setting has never been stored.
                return selectedDeviceController.PropertiesRoot.GetValue("BrakeTestSettings/TestCycleTime", 46.0);
            }
            set
            {
                using(var tl = transactionService.GetTransaction())
                {
                    selectedDeviceController.PropertiesRoot.SetValue("BrakeTestSettings/TestCycleTime", value);
                    tl.Commit();
                }

                FirePropertyChanged(nameof(TestCycleTime));
            }
        }

        [Obsolete]
        public bool TestCycleTimeControlEnabled
        {
            get
            {
                // True from 8.4 onward, and also for an empty firmware string, which
                // FirmwareVersionGreaterOrEqual treats as the newest version.
                return FirmwareVersionGreaterOrEqual(new Version(8, 4));
            }
        }

        public bool TimeSyncActivation
        {
            get
            {
                // Reads true while the controller is in a network, even if the stored flag is
                // false. The setter still stores the given value, and that value shows only once
                // GetNetwork returns null.
                return selectedDeviceController.PropertiesRoot.GetValue(TimeSyncActivationProperty, false) || selectedDeviceController.GetNetwork() != null;
            }
            set
            {
                using(var tl = transactionService.GetTransaction())
                {
                    selectedDeviceController.PropertiesRoot.SetValue(TimeSyncActivationProperty, value);
                    tl.Commit();
                }

                // CanEnableVlan, CanSetAsMaster and CanSelectTimeSyncFastMeasurementChannel depend
                // on activation, so the whole group is announced again.
                RefreshTimeSyncProperties();
            }
        }

        public Visibility TimeSyncControlledByRoboTeamTextBoxVisibility
        {
            get
            {
                if(!CanActivateTimeSync)
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }

        public ObservableCollection<int> TimeSyncFastMeasurementChannels
        {
            get
            {
                // A new collection is built on every read, listing input numbers 1 to 8.
                return new ObservableCollection<int> { 1, 2, 3, 4, 5, 6, 7, 8 };
            }
        }

        public ObservableCollection<KeyValuePair<string, string>> TimeSyncInterfaces
        {
            get
            {
                // Each Key is the value stored on the controller, and each Value is the localized
                // display text from Resources.Strings.
                return new ObservableCollection<KeyValuePair<string, string>>
                       {
                           new KeyValuePair<string, string>(TimeSyncInterfaceKsb, Resources.Strings["TimeSyncInterfaceKSB"]), new KeyValuePair<string, string>(TimeSyncInterfaceKli, Resources.Strings["TimeSyncInterfaceKLI"]),
                           new KeyValuePair<string, string>(TimeSyncInterfaceFastMeasurement, Resources.Strings["TimeSyncInterfaceFastMeasurement"])
                       };
            }
        }

        public IToolBaseManagement ToolBaseManagementService
        {
            get
            {
                return toolBaseManagementService ?? (toolBaseManagementService = serviceProvider.GetService<IToolBaseManagement>());
            }
        }

        public int ToolsCount
        {
            get
            {
                // Falls back to DefaultToolsCount (16) only when the path is missing.
                if(selectedDeviceController.PropertiesRoot.ContainsProperty(ToolCountProperty))
                {
                    return selectedDeviceController.PropertiesRoot.GetValue<int>(ToolCountProperty);
                }

                return DefaultToolsCount;
            }
            set
            {
                using(var tl = transactionService.GetTransaction())
                {
                    selectedDeviceController.PropertiesRoot.SetValue(ToolCountProperty, value);
                    tl.Commit();
                }

                FirePropertyChanged(nameof(ToolsCount));
            }
        }

        public bool TrafoTempEnabled
        {
            get
            {
                return cabCtrlParametersProvider.TrafoTempMonitoring;
            }
            set
            {
                cabCtrlParametersProvider.TrafoTempMonitoring = value;
                FirePropertyChanged(nameof(TrafoTempEnabled));
            }
        }

        public Func<string, object> ValidateBasesCount
        {
            get
            {
                // Returns null for an accepted entry and the localized error text otherwise.
                // Example: "abc" fails to parse, and "12" is checked against the range from the
                // tool/base service. A parse failure and an out-of-range number give the same
                // message.
                return o => int.TryParse(o, out var value)
                                ? ToolBaseManagementService.GetBasesCountRange().Contains(value)
                                      ? null
                                      : Resources.Strings["InvalidBasesCountValue"]
                                : Resources.Strings["InvalidBasesCountValue"];
            }
        }

        public Func<string, object> ValidateCycleTime
        {
            get
            {
                // Accepts whole numbers from 4 to 1000 inclusive. "3" and "1001" are out of range,
                // and "-1" and "4.5" fail uint parsing. All four give the same message.
                return o => uint.TryParse(o, out var value)
                                ? value >= 4 && value <= 1000
                                      ? null
                                      : Resources.Strings["InvalidCycleTimeValue"]
                                : Resources.Strings["InvalidCycleTimeValue"];
            }
        }

        public Func<string, object> ValidateToolsCount
        {
            get
            {
                // Same shape as ValidateBasesCount, but it checks the tools range from the same
                // service.
                return o => int.TryParse(o, out var value)
                                ? ToolBaseManagementService.GetToolsCountRange().Contains(value)
                                      ? null
                                      : Resources.Strings["InvalidToolsCountValue"]
                                : Resources.Strings["InvalidToolsCountValue"];
            }
        }

        public Visibility VisibilityBrakeModeSettings
        {
            get
            {
                // Visible from 8.3 up to but not including 8.5. Example: 8.4.1 is Visible and
                // 8.5.0 is Collapsed.
                if(ControllerVersion >= new Version(8, 3) && ControllerVersion < new Version(8, 5))
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        public Visibility VisibilityTimeSyncSettings
        {
            get
            {
                // Needs at least 8.3.7. An empty firmware string counts as the newest version, so
                // the settings are then Visible.
                if(FirmwareVersionGreaterOrEqual(Version837))
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        public Visibility VisibilityTransferIoAppSettings
        {
            get
            {
                // Needs at least 8.3.5. "8.3" has no build part, ranks below 8.3.5 and collapses.
                if(ControllerVersion >= new Version(8, 3, 5))
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        public Visibility VisibleGreaterThan8399
        {
            get
            {
                // Collapsed below 8.4. Example: "8.3.99" is Collapsed and "8.4" is Visible.
                if(new Version(selectedDeviceController.FirmwareVersion) < new Version(8, 4))
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public bool VlanTaggingActivation
        {
            get
            {
                // Reads false when unset. CanEnableVlan decides whether the view may change it.
                return selectedDeviceController.PropertiesRoot.GetValue(VlanTaggingActivationProperty, false);
            }
            set
            {
                using(var tl = transactionService.GetTransaction())
                {
                    selectedDeviceController.PropertiesRoot.SetValue(VlanTaggingActivationProperty, value);
                    tl.Commit();
                }

                FirePropertyChanged(nameof(VlanTaggingActivation));
            }
        }

        public void Close()
        {
            // The handler is removed first, so no change event reaches a controller that is being
            // released. Afterwards the field is null, and the getters cannot be used until Init
            // finds a controller again.
            DomainObjectAbstraction.DataChanged -= OnPersistanceDataChanged;

            DomainObjectAbstraction.RemoveBinding(selectedDeviceController);
            selectedDeviceController = null;
        }

        public void Init()
        {
            // Running Init again first releases the previous controller, so the handler is never
            // subscribed twice.
            if(selectedDeviceController != null)
            {
                Close();
            }

            selectedDeviceController = DomainObjectAbstraction.GetTypedSelectedObject<IDeviceController>();

            // When nothing suitable is selected, Init stops here and no DataChanged handler is
            // attached.
            if(selectedDeviceController == null)
            {
                return;
            }

            // Binds both the controller and its ActiveDevices list. OnPersistanceDataChanged
            // handles Add and Remove by re-announcing whether a robot is attached.
            DomainObjectAbstraction.BindDomainList(selectedDeviceController, selectedDeviceController.ActiveDevices);
            DomainObjectAbstraction.BindDomainObject(selectedDeviceController);

            // The providers must exist before any provider-backed getter is read, and
            // GetDataProviders ends by announcing every property.
            GetDataProviders();

            // Warns when a controller is loaded on which fast measurement has no robot to work
            // with.
            if(!HasRobotAttached)
            {
                MessageLogger.AddWarning("FastMeasuringNoRobot");
            }

            // Subscribed last, after the providers are in place, so a change event never finds
            // them unset.
            DomainObjectAbstraction.DataChanged += OnPersistanceDataChanged;
        }

        private void DisableControls()
        {
        }

        private void EnableControls()
        {
        }

        private bool FirmwareVersionGreaterOrEqual(Version minVersion)
        {
            // A null or empty firmware string is treated as the highest possible version, so every
            // minimum check passes. Example: "8.3.6" against 8.3.7 gives false, and "" gives true.
            var controllerVer = new Version(Int32.MaxValue, Int32.MaxValue);
            if(!String.IsNullOrEmpty(selectedDeviceController.FirmwareVersion))
            {
                controllerVer = new Version(selectedDeviceController.FirmwareVersion);
            }

            return controllerVer >= minVersion;
        }

        private void GetDataProviders()
        {
            cabCtrlParametersProvider = CabCtrlParamProviderFactory.GetProvider(selectedDeviceController, true);
            // When the CabCtrl data is not yet set up on the controller, a default structure is
            // created so the climate, trafo and retrofit getters have something to read.
            if(!cabCtrlParametersProvider.IsCabCtrlInitialized())
            {
                cabCtrlParametersProvider.CreateDefaultDataStructure();
            }

            measurementChannelProvider = MeasurementChannelProviderFactory.GetProvider(selectedDeviceController);

            // Announces everything after the providers are replaced, so the view reflects the
            // newly selected controller.
            RefreshProperties();
        }

        private void OnPersistanceDataChanged(object sender, ChangedEventArgs e)
        {
            var notifier = GetNotifier(true);
            // Store events can arrive on another thread. The call is dispatched synchronously to
            // the notifier's thread and this invocation returns, so the switch below runs on that
            // thread.
            if(!notifier.CheckAccess())
            {
                notifier.Dispatcher.Invoke(() => OnPersistanceDataChanged(sender, e));
                return;
            }

            switch(e.ChangeType)
            {
                case ChangeType.Property:
                    // Property changes on other objects are ignored. Only changes to the selected
                    // controller refresh the view.
                    if(Equals(e.Element, selectedDeviceController))
                    {
                        RefreshProperties();
                    }

                    break;
                // Adding or removing devices can change whether a robot is attached, and
                // MeasureChannelsControlEnabled depends on that.
                case ChangeType.Add:
                    FirePropertyChanged(nameof(MeasureChannelsControlEnabled));
                    break;
                case ChangeType.Remove:
                    FirePropertyChanged(nameof(MeasureChannelsControlEnabled));
                    break;
                case ChangeType.GlobalSelect:
                    OnSelectionChanged(e);
                    break;

                // Any other change type throws.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void OnSelectionChanged(ChangedEventArgs changedEventArgs)
        {
            if(changedEventArgs.Element is IDeviceController selected)
            {
                EnableControls();
                // Only a different controller triggers Init. Selecting the current one again keeps
                // its bindings and providers.
                if(!Equals(selectedDeviceController, selected))
                {
                    Init();
                }
            }
            else
            {
                DisableControls();
            }
        }

        private void RefreshProperties()
        {
            // Announces every setting, then the time-sync group through RefreshTimeSyncProperties.
            FirePropertyChanged(nameof(TrafoTempEnabled));
            FirePropertyChanged(nameof(ClimateDeviceEnabled));
            FirePropertyChanged(nameof(RetroFitEnabled));
            FirePropertyChanged(nameof(ControllerName));
            FirePropertyChanged(nameof(MeasureChannelsEnabled));
            FirePropertyChanged(nameof(CycleTimeAutomatic));
            FirePropertyChanged(nameof(CycleTime));
            FirePropertyChanged(nameof(CloseBrakesAtCommandEnd));
            FirePropertyChanged(nameof(CloseBrakesTogether));
            FirePropertyChanged(nameof(CloseBrakesAtPaused));
            FirePropertyChanged(nameof(CloseBrakesOfExtAxesSingle));
            FirePropertyChanged(nameof(BrakeTestEnabled));
            FirePropertyChanged(nameof(ToolsCount));
            FirePropertyChanged(nameof(BasesCount));
            FirePropertyChanged(nameof(MeasureChannelsControlEnabled));
            FirePropertyChanged(nameof(VisibilityBrakeModeSettings));
            FirePropertyChanged(nameof(VisibilityTransferIoAppSettings));
            FirePropertyChanged(nameof(VisibleGreaterThan8399));
            FirePropertyChanged(nameof(InvisibleGreaterThan850));

            RefreshTimeSyncProperties();
        }

        private void RefreshTimeSyncProperties()
        {
            // Derived flags are announced together with the stored values, because their getters
            // raise no notifications of their own.
            FirePropertyChanged(nameof(TimeSyncActivation));
            FirePropertyChanged(nameof(VlanTaggingActivation));
            FirePropertyChanged(nameof(IsTimeSyncMaster));
            FirePropertyChanged(nameof(SelectedTimeSyncInterface));
            FirePropertyChanged(nameof(SelectedTimeSyncFastMeasurementChannel));
            FirePropertyChanged(nameof(CanActivateTimeSync));
            FirePropertyChanged(nameof(CanEnableVlan));
            FirePropertyChanged(nameof(CanSelectTimeSyncFastMeasurementChannel));
            FirePropertyChanged(nameof(CanSetAsMaster));
            FirePropertyChanged(nameof(VisibilityTimeSyncSettings));
            FirePropertyChanged(nameof(AdditionalTimeSyncSettingsVisibility));
            FirePropertyChanged(nameof(TimeSyncControlledByRoboTeamTextBoxVisibility));
            // The fast measurement properties are included because the FastMeasurement interface
            // forces and locks fast measurement.
            FirePropertyChanged(nameof(MeasureChannelsEnabled));
            FirePropertyChanged(nameof(MeasureChannelsControlEnabled));
        }
    }
}
