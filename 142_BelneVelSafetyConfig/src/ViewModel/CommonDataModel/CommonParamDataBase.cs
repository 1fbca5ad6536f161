/*
 * Holds the global safety parameters shared by the controller variants, plus the CIP Safety SNN
 * date, time and IP address on firmware that passes the CIP Safety version check. Derived
 * constructors set SoftwareOptionsParam and then call FillParameters, which fetches each value
 * object from the repositories and subscribes a change handler to it. Those handlers write
 * change-log entries, caching one entry per group so that repeated edits update it until
 * UpdateParameterObject clears the cache. SaveCipSafetyDataToObjectStore writes the CIP values
 * back to the device property store, in a format that depends on the firmware version.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Model;
using BelneVel.SafetyConfig.ViewModel.PlausibilityCheck;
using BelneVel.SafetyConfig.ViewModel.ValueData;
using WinformsSnnNumberInputFormat = BelneVel.SafetyConfig.ViewModel.ValueData.CipSafetySnnInputMethod;

namespace BelneVel.SafetyConfig.ViewModel.CommonDataModel
{
    /// <summary>
    /// Derived types supply SoftwareOptionsParam and implement the three abstract variant members.
    /// The base constructor does not fill parameters, so a derived constructor must call
    /// FillParameters after assigning the options table.
    /// </summary>
    public abstract class CommonParamDataBase : ParameterDataObject, ICommonSafetyDataInternal, ICommonSafetyData, INamedObject
    {
        protected readonly IAdjustmentMonitoringParameter AdjustmentMonitoringParam;
        protected readonly ICommunicationInterface CommunicationInterface;
        protected readonly IDeviceController DeviceController;
        protected readonly ISopGlobalParameter SopGlobalParams;
        /// <summary>
        /// Not readonly and not set here; derived constructors assign it before FillParameters,
        /// which reads every software-option id from it.
        /// </summary>
        protected ISoftwareOptionsParameter SoftwareOptionsParam;
        /// <summary>
        /// The same limit is used by the ProjectName value object and by ErrorCheckFunction.
        /// </summary>
        private const int MaxProjectNameLength = 26;
        private const string MaxProjectNameLengthErrorKey = "Plausi_MaxProjectNameLength";
        private readonly IReducedVelocityCartesianParameter reducedVelocityCartesianParam;
        /// <summary>
        /// Cached change-log entries, one per group. A null entry means the next change in that
        /// group adds a new entry instead of updating an existing one.
        /// </summary>
        private ProtocolEntry globalParameterEntry;
        private ProtocolEntry hardwareParameterEntry;
        private ProtocolEntry safeOperationEnabledEntry;
        /// <summary>
        /// These three stay null unless FillParameters ran FillCipSafetyDataValues, which happens
        /// only when the firmware passed the CIP Safety version check.
        /// </summary>
        private CipSafetyIpValueData cipSafetyIpAddress;
        private SnnDateValueData cipSafetySnnDate;
        private SnnTimeValueData cipSafetySnnTime;
        private CipSafetySnnInputMethod inputMethod;

        [ExcludeFromDataReflection]
        public abstract IEnumValueData MasteringType { get; set; }

        [ExcludeFromDataReflection]
        public abstract IEnumValueData RescueSystemEnabled { get; protected set; }

        [ExcludeFromDataReflection]
        public abstract IEnumValueData SecondBrakeEnabled { get; protected set; }

        protected CommonParamDataBase(ISafetyConfigBaseVM viewModel, IDeviceController deviceController, ICommunicationInterface communicationInterface)
            : base(viewModel)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }

            if (communicationInterface == null)
            {
                throw new ArgumentNullException("communicationInterface");
            }

            this.DeviceController = deviceController;
            // The adjustment-monitoring, SOP and reduced-velocity tables are fixed here; only the
            // software-options table varies by derived type.
            this.AdjustmentMonitoringParam = new AdjustmentMonitoringParameter();
            this.CommunicationInterface = communicationInterface;
            this.SopGlobalParams = new SopGlobalParameter(viewModel.Resources);
            this.reducedVelocityCartesianParam = new ReducedVelocityCartesianParameter();
        }

        public IEnumValueData CartesianMonitoringEnabled { get; protected set; }

        public IDoubleValueData CartesianVelocityGlobal { get; protected set; }

        public IDoubleValueData CartesianVelocityTcp { get; protected set; }

        public IDoubleValueData CartesianVelocityTcpT1 { get; protected set; }

        public IEnumValueData CustomerInterface { get; protected set; }

        public bool IsCipSafetyInterface
        {
            get
            {
                // CommunicationInterfaces queries the communication interface on every read, so
                // the result follows the current device configuration with no caching.
                return this.CommunicationInterfaces.HasFlag(CommunicationDevices.CIPSafety);
            }
        }

        public virtual bool IsProfiSafeInterface
        {
            get
            {
                return this.CommunicationInterfaces.HasFlag(CommunicationDevices.ProfiSafe);
            }
        }

        /// <summary>
        /// Publicly settable, and also maintained by OnGlobalParameterChanged, which reuses
        /// whatever entry is stored here.
        /// </summary>
        public ProtocolEntry GlobalParameterEntry
        {
            get
            {
                return this.globalParameterEntry;
            }

            set
            {
                this.globalParameterEntry = value;
            }
        }

        public IEnumValueData MasteringInput { get; protected set; }

        public IEnumValueData OperatorSafetyAcknowledge { get; protected set; }

        public IEnumValueData PeripheralContactor { get; protected set; }

        public ITypedValueData<string> ProjectName { get; set; }

        public IEnumValueData ReducedCartesianVelocityEnabled { get; protected set; }

        public IEnumValueData SafeOperationEnabled { get; protected set; }

        public bool IsNotCibSr
        {
            get
            {
                // True unless the device reports the SionCIBSr flag.
                return !CommunicationInterfaces.HasFlag(CommunicationDevices.SionCIBSr);
            }
        }

        public SnnDateValueData CipSafetySnnDate
        {
            get
            {
                return this.cipSafetySnnDate;
            }

            set
            {
                this.cipSafetySnnDate = value;
                this.FirePropertyChanged("CipSafetySnnDate");
            }
        }

        public SnnTimeValueData CipSafetySnnTime
        {
            get
            {
                return this.cipSafetySnnTime;
            }

            set
            {
                this.cipSafetySnnTime = value;
                this.FirePropertyChanged("CipSafetySnnTime");
            }
        }

        public CipSafetyIpValueData CipSafetyIpAddress
        {
            get
            {
                return this.cipSafetyIpAddress;
            }

            set
            {
                this.cipSafetyIpAddress = value;
                this.FirePropertyChanged("CipSafetyIpAddress");
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Update function is used as an event handler")]
        public void Update()
        {
            // Only raises notifications; the flags are recomputed from the device whenever
            // bindings re-read them.
            this.FirePropertyChanged(() => this.IsProfiSafeInterface);
            this.FirePropertyChanged(() => this.IsCipSafetyInterface);
        }

        public string Name
        {
            // The display name comes from the localized resource string "GlobalParameters".
            get { return this.ViewModel.Resources.Strings["GlobalParameters"]; }
        }

        private CommunicationDevices CommunicationInterfaces
        {
            get { return this.CommunicationInterface.GetCommunicationDevices(this.DeviceController); }
        }

        public CipSafetySnnInputMethod CipSafetySnnInputMethod
        {
            get
            {
                return this.inputMethod;
            }

            set
            {
                this.inputMethod = value;
                this.FirePropertyChanged("CipSafetySnnInputMethod");
            }
        }

        public override void UpdateParameterObject(IParameterAccess paramAccess, ISafetyConfigData metadataAccess, bool reloadValues, bool resetChanges)
        {
            // Clearing the cached entries after a reload makes the next edit in each group create
            // a new change-log entry rather than amend one from the previous data.
            base.UpdateParameterObject(paramAccess, metadataAccess, reloadValues, resetChanges);

            this.hardwareParameterEntry = null;
            this.globalParameterEntry = null;
            this.safeOperationEnabledEntry = null;
        }

        public void SaveCipSafetyDataToObjectStore()
        {
            // System.Version parses the controller's firmware string, and a malformed string
            // throws before anything is written.
            var firmware = new Version(this.DeviceController.FirmwareVersion);

            if (CipSafetyHelpers.CheckVersionForCipSafety(firmware))
            {
                // The date object's input method is taken as the current one, and it also drives
                // the time conversion below.
                this.CipSafetySnnInputMethod = this.CipSafetySnnDate.InputMethod;

                var objectStore = this.DeviceController.GetService<IObjectStore>();

                // A missing object store aborts the save with ServiceNotFoundException before any
                // value is written.
                if (objectStore == null)
                {
                    throw new Syritia.Components.ServiceNotFoundException("objectStore");
                }

                // Selects the storage format. For example, 9.0, 8.8.0 and 8.7.2 take this branch,
                // while 8.7.5 and 8.6.0 take the older one. A two-part string such as 8.7 gives
                // Build -1, so it also takes this branch.
                if (firmware.Major > 8 || (firmware.Major == 8 && firmware.Minor >= 7 && firmware.Build <= 2))
                {
                    using (OsTrans osTrans = new OsTrans(objectStore, "SaveCipSafetySnnNumberInputFormat"))
                    {
                        // In this format the stored input method is always the default one,
                        // because the date and time below are converted to decimal before they are
                        // stored.
                        DeviceController.PropertiesRoot.SetValue("Safety/CipSafetySnnNumberInputFormat", (int)CipSafetyHelpers.DefaultCipSafetyInputMethod);
                        osTrans.EndUpdate();
                    }

                    using (OsTrans osTrans = new OsTrans(objectStore, "SaveCipSafetySnnNumberDate"))
                    {
                        // The date text is converted from the current input method to decimal and
                        // parsed as a ushort. ushort.Parse throws if the result is not an integer
                        // from 0 to 65535, and by then the input-method transaction has already
                        // ended.
                        DeviceController.PropertiesRoot.SetValue("Safety/CipSafetySnnNumberDate", ushort.Parse(CipSafetyHelpers.ConvertSnnDateValue(this.CipSafetySnnDate.Value, CipSafetySnnInputMethod, WinformsSnnNumberInputFormat.Decimal)));
                        osTrans.EndUpdate();
                        this.CipSafetySnnDate.ValueHasChanged = false;
                    }

                    using (OsTrans osTrans = new OsTrans(objectStore, "SaveCipSafetySnnNumberTime"))
                    {
                        // The time gets the same conversion and is parsed as a uint, from 0 to
                        // 4294967295.
                        DeviceController.PropertiesRoot.SetValue("Safety/CipSafetySnnNumberTime", uint.Parse(CipSafetyHelpers.ConvertSnnTimeValue(this.CipSafetySnnTime.Value, CipSafetySnnInputMethod, WinformsSnnNumberInputFormat.Decimal)));
                        osTrans.EndUpdate();
                        this.CipSafetySnnTime.ValueHasChanged = false;
                    }

                    // The IP address is not written in this format, but its changed flag is still
                    // cleared.
                    this.CipSafetyIpAddress.ValueHasChanged = false;
                }
                else
                {
                    using (OsTrans osTrans = new OsTrans(objectStore, "SaveCipSafetySnnNumberInputFormat"))
                    {
                        // The older format stores the user's chosen input method and the date,
                        // time and IP values unconverted, in one transaction each.
                        DeviceController.PropertiesRoot.SetValue("Safety/CipSafetySnnNumberInputFormat", (int)this.CipSafetySnnDate.InputMethod);
                        osTrans.EndUpdate();
                    }

                    using (OsTrans osTrans = new OsTrans(objectStore, "SaveCipSafetySnnNumberDate"))
                    {
                        DeviceController.PropertiesRoot.SetValue("Safety/CipSafetySnnNumberDate", this.CipSafetySnnDate.Value);
                        osTrans.EndUpdate();
                        this.CipSafetySnnDate.ValueHasChanged = false;
                    }

                    using (OsTrans osTrans = new OsTrans(objectStore, "SaveCipSafetySnnNumberTime"))
                    {
                        DeviceController.PropertiesRoot.SetValue("Safety/CipSafetySnnNumberTime", this.CipSafetySnnTime.Value);
                        osTrans.EndUpdate();
                        this.CipSafetySnnTime.ValueHasChanged = false;
                    }

                    using (OsTrans osTrans = new OsTrans(objectStore, "SaveCipSafetyIpAddress"))
                    {
                        DeviceController.PropertiesRoot.SetValue("Safety/CipSafetyIpAddress", this.CipSafetyIpAddress.Value);
                        osTrans.EndUpdate();
                        this.CipSafetyIpAddress.ValueHasChanged = false;
                    }
                }
            }
        }

        /// <summary>
        /// Handlers passed to the SNN and IP value objects. The null-conditional call makes them
        /// no-ops until ParameterAccess is available.
        /// </summary>
        public void SnnNumberDateChanged(object sender, EventArgs e)
        {
            this.ParameterAccess?.NotifyValuesChanged();
        }

        public void SnnNumberTimeChanged(object sender, EventArgs e)
        {
            this.ParameterAccess?.NotifyValuesChanged();
        }

        public void CipIpChanged(object sender, EventArgs e)
        {
            this.ParameterAccess?.NotifyValuesChanged();
        }

        protected virtual void FillParameters(IEnumParameterRepository enumParamRepository, IDoubleParameterRepository doubleParamRepository)
        {
            // ErrorCheckFunction and the 26-character limit are handed to the string value object
            // for plausibility checking.
            this.ProjectName = new StringValueData(this, "ProjectName", this.ViewModel.Resources, "ProjectNameDefault", null, this.ErrorCheckFunction, 0, null, MaxProjectNameLength);

            // The subscriptions decide which change-log entry an edit goes to. Operator
            // acknowledge, customer interface and peripheral contactor log as hardware changes;
            // mastering input and the reduced-velocity values log as global changes; safe
            // operation has its own handler.
            this.OperatorSafetyAcknowledge = enumParamRepository.GetParameterById(this, this.SoftwareOptionsParam.OperatorSafetyAcknowledgeParamId);
            this.OperatorSafetyAcknowledge.ValueChanged += this.OnHardwareParameterChanged;

            this.CustomerInterface = enumParamRepository.GetParameterById(this, this.SoftwareOptionsParam.CustomerInterfaceParamId);
            this.CustomerInterface.ValueChanged += this.OnHardwareParameterChanged;
            // The second handler refreshes IsProfiSafeInterface, which CommonParamData82 derives
            // partly from CustomerInterface.
            this.CustomerInterface.ValueChanged += this.OnCustomerInterfaceChanged;

            this.PeripheralContactor = enumParamRepository.GetParameterById(this, this.SoftwareOptionsParam.PeripheralContactorParamId);
            this.PeripheralContactor.ValueChanged += this.OnHardwareParameterChanged;

            this.SafeOperationEnabled = enumParamRepository.GetParameterById(this, this.SopGlobalParams.SafeOperationMonitoringEnabledId);
            this.SafeOperationEnabled.ValueChanged += this.OnSafeOperationEnabledChanged;

            this.MasteringInput = enumParamRepository.GetParameterById(this, this.SopGlobalParams.MasteringInputId);
            this.MasteringInput.ValueChanged += this.OnGlobalParameterChanged;

            this.ReducedCartesianVelocityEnabled = enumParamRepository.GetParameterById(this, this.reducedVelocityCartesianParam.EnabledId);
            this.ReducedCartesianVelocityEnabled.ValueChanged += this.OnGlobalParameterChanged;

            this.CartesianVelocityGlobal = doubleParamRepository.GetParameterById(this, this.reducedVelocityCartesianParam.VelocityId);
            this.CartesianVelocityGlobal.ValueChanged += this.OnGlobalParameterChanged;

            this.CartesianVelocityTcp = doubleParamRepository.GetParameterById(this, this.reducedVelocityCartesianParam.VelocityTcpId);
            this.CartesianVelocityTcp.ValueChanged += this.OnGlobalParameterChanged;

            this.CartesianVelocityTcpT1 = doubleParamRepository.GetParameterById(this, this.reducedVelocityCartesianParam.VelocityTcpT1Id);
            this.CartesianVelocityTcpT1.ValueChanged += this.OnGlobalParameterChanged;

            // CIP Safety values are created only when the firmware passes this check; otherwise
            // the CipSafety properties stay null.
            if (CipSafetyHelpers.CheckVersionForCipSafety(new Version(DeviceController.FirmwareVersion)))
            {
                this.FillCipSafetyDataValues();
            }
        }

        protected void OnHardwareParameterChanged(object s, EventArgs args)
        {
            // Nothing is logged while ParameterAccess has logging turned off.
            if (!this.ParameterAccess.LogChanges)
            {
                return;
            }

            // The first change adds an entry and caches it, and later changes update that same
            // entry. A series of edits therefore appears as one log entry until
            // UpdateParameterObject clears the cache.
            if (this.hardwareParameterEntry == null)
            {
                this.hardwareParameterEntry = this.MetadataAccess.ChangeLog.Add("ChangeLog_HardwareParameterChanged");
            }
            else
            {
                this.MetadataAccess.ChangeLog.Update(this.hardwareParameterEntry);
            }
        }

        private PlausibilityErrorInfo ErrorCheckFunction(string value)
        {
            // For example, a 27-character name yields an error carrying the key, the name and
            // "26". A name of 26 characters or fewer yields null, meaning no error.
            if (value.Length > MaxProjectNameLength)
            {
                return new PlausibilityErrorInfo(MaxProjectNameLengthErrorKey, value, MaxProjectNameLength.ToString(CultureInfo.InvariantCulture));
            }

            return null;
        }

        private void OnCustomerInterfaceChanged(object sender1, EventArgs e)
        {
            this.FirePropertyChanged(() => this.IsProfiSafeInterface);
        }

        private void OnGlobalParameterChanged(object s, EventArgs args)
        {
            if (!this.ParameterAccess.LogChanges)
            {
                return;
            }

            if (this.globalParameterEntry == null)
            {
                this.globalParameterEntry = this.MetadataAccess.ChangeLog.Add("ChangeLog_GlobalParameterChanged");
            }
            else
            {
                this.MetadataAccess.ChangeLog.Update(this.globalParameterEntry);
            }
        }

        private void OnSafeOperationEnabledChanged(object s, EventArgs args)
        {
            // The notification fires even when logging is off.
            this.FirePropertyChanged("SafeOperationEnabled");

            if (!this.ParameterAccess.LogChanges)
            {
                return;
            }

            // The sender is cast to EnumValueData, so this handler must be attached only to that
            // concrete type. Its boolean value picks the enabled or disabled message.
            string changeLogMessageKey = ((EnumValueData)s).CurrentBoolValue ? "ChangeLog_SafeOperationMonitoringEnabled" : "ChangeLog_SafeOperationMonitoringDisabled";
            if (this.safeOperationEnabledEntry == null)
            {
                this.safeOperationEnabledEntry = this.MetadataAccess.ChangeLog.Add(changeLogMessageKey);
            }
            else
            {
                // Rewriting the key of the cached entry keeps one entry showing the latest state.
                // Enabling and then disabling leaves a single entry with the disabled message.
                this.safeOperationEnabledEntry.MessageKey = changeLogMessageKey;
                this.MetadataAccess.ChangeLog.Update(this.safeOperationEnabledEntry);
            }
        }

        private void FillCipSafetyDataValues()
        {
            // Each value object gets a handler that reports edits through ParameterAccess.
            this.CipSafetySnnDate = new SnnDateValueData("CipSafetySnnNumberDate", this.SnnNumberDateChanged);
            this.CipSafetySnnTime = new SnnTimeValueData("CipSafetySnnNumberTime", this.SnnNumberTimeChanged);
            this.CipSafetyIpAddress = new CipSafetyIpValueData("CipSafetyIpAddress", this.CipIpChanged);

            // A missing input-format property falls back to the enum's default value.
            var inputMethod = this.DeviceController.PropertiesRoot.ContainsProperty("Safety/CipSafetySnnNumberInputFormat") ? (CipSafetySnnInputMethod)this.DeviceController.PropertiesRoot.GetValue<int>("Safety/CipSafetySnnNumberInputFormat") : default(CipSafetySnnInputMethod);

            // Both SNN objects and the exposed property get the same input method before the
            // stored values are assigned.
            this.CipSafetySnnDate.ChangeInputMethod(inputMethod);
            this.CipSafetySnnTime.ChangeInputMethod(inputMethod);
            this.CipSafetySnnInputMethod = inputMethod;

            this.CipSafetySnnDate.Value = CipSafetyHelpers.ReadCipSafetySnnDateFromObjectStore(this.DeviceController);

            this.CipSafetySnnTime.Value = CipSafetyHelpers.ReadCipSafetySnnTimeFromObjectStore(this.DeviceController);

            // A missing IP property falls back to the helper's default address.
            this.CipSafetyIpAddress.Value = this.DeviceController.PropertiesRoot.ContainsProperty("Safety/CipSafetyIpAddress") ? this.DeviceController.PropertiesRoot.GetValue<string>("Safety/CipSafetyIpAddress") : CipSafetyHelpers.DefaultCipSafetyIpAddresstValue;

            // Clearing the flags last marks the loaded values as unchanged, so only later edits
            // count as changes.
            this.CipSafetySnnDate.ValueHasChanged = false;
            this.CipSafetySnnTime.ValueHasChanged = false;
            this.CipSafetyIpAddress.ValueHasChanged = false;
        }
    }
}
