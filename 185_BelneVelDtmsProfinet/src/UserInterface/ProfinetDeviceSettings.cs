/*
 * Builds and drives the PROFINET device configuration screen: a network tab with IP, gateway,
 * station name and timing controls, and a module tab hosting a slot and module editor.
 * InitializeFields creates the controls and wires their change and validation handlers;
 * AttachToDtm must run afterwards, because it binds those controls to properties of the device DTM
 * and its network, and fills the timing lists and module editor from the device access point
 * description. The timing combo boxes form a chain: a send clock change rebuilds the reduction
 * ratio choices, and a reduction ratio change rebuilds the watchdog choices. OnApply maps the
 * edited slots back into the DTM's module list and parameter data.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Base.Topology.Interfaces;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.View;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.Dtms.Base.UserInterface.SimpleControls;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Common.UserInterface;
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Profinet.Infrastructure;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.UserInterface.Function;
using BelneVel.Dtms.Profinet.UserInterface.Mappers;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using Module = BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema.Module;

namespace BelneVel.Dtms.Profinet.UserInterface
{
    /// <summary>
    /// Implementation of UI extension for a device DTM
    /// </summary>
    [FunctionAttribute(FdtStandardFunction.Configuration)]
    [ToolboxItem(false)]
    [Guid("1582ED31-A093-3F69-96DD-86C31118B574")]
    [ComVisible(true)]
    public class ProfinetDeviceSettings : DtmUserInterfaceBase
    {
        #region Constructors

        /// <summary>
        /// Default constructor of the DTM UI
        /// </summary>
        public ProfinetDeviceSettings()
        {
        }

        #endregion

        #region Fields

        /// <summary>
        /// Device DTM this UI is attached to; set in AttachToDtm and again in DetachFromDtm, and
        /// read by ValidateStationName for the system tag.
        /// </summary>
        private GenericProfinetDeviceDtm deviceDtm;

        /// <summary>
        /// Access to the device description, created in AttachToDtm and reused by OnApply to map
        /// the edited slots back to DTM modules.
        /// </summary>
        private IGsdmlProxy gsdmlProxy;
        /// <summary>
        /// Milliseconds per unit of send clock factor; factor 32 gives 32 * 0.03125 = 1 ms.
        /// </summary>
        private const double BasicClockTick = 0.03125;

        #endregion

        #region Properties

        /// <summary>
        /// Static Constructor
        /// </summary>
        static ProfinetDeviceSettings()
        {
            // The list starts with an "auto negotiate" entry of value 0, ahead of one entry per
            // catalog MAU type.
            var enumValues = new List<EnumerationValue>()
            {
                new EnumerationValue()
                {
                    DisplayText = "auto negotiate",
                    Value = 0
                }
            };
            foreach (var mauType in MauTypesCatalog.MauTypes)
            {
                var mauTypeDescription = mauType.Value;
                // The display text is assembled as speed, then ", " and medium, then the
                // abbreviation in parentheses when present, then ", Fullduplex" for full duplex
                // types.
                var description = new StringBuilder(mauTypeDescription.Speed);
                description.Append(", ");
                description.Append(mauTypeDescription.Medium);
                if (mauTypeDescription.Abbreviation != null)
                {
                    description.Append(" (");
                    description.Append(mauTypeDescription.Abbreviation);
                    description.Append(')');
                }

                if (mauTypeDescription.FullDuplex)
                {
                    description.Append(", Fullduplex");
                }

                // Each entry's value is the catalog key of the MAU type, so the key, not the text,
                // identifies the choice.
                enumValues.Add(new EnumerationValue()
                {
                    Value = mauType.Key,
                    DisplayText = description.ToString()
                });
            }
        }
        /// <summary>
        /// Read-only label that shows the Punycode form of the station name; it is visible only
        /// while the entered name is valid and needs encoding.
        /// </summary>
        private IDtmLabel StationName
        {
            get;
            set;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Attaches the User Interface extension to its DTM.
        /// </summary>
        /// <param name="dtm"> The DTM to which to attach the User Interface extension. </param>
        protected override void AttachToDtm(IDtmBase dtm)
        {
            // Kept so DetachFromDtm and the validators can reach the same device; the subscription
            // below is removed again in DetachFromDtm.
            deviceDtm = (GenericProfinetDeviceDtm)dtm;
            deviceDtm.CanCallReplaceDtm += DeviceDtmOnCanCallReplaceDtm;

            var deviceAccessPointItem = deviceDtm.DeviceAccessPointItem;
            var network = deviceDtm.DeviceList.Network;
            var communicationDtm = (IProfinetCommunicationDtm)deviceDtm.ParentDtm;
            // The channel comes from the parent communication DTM and is used by the reduction
            // ratio and station name validators, so validation needs the UI to be attached first.
            communicationChannel = communicationDtm.CommunicationChannel;

            // All controls bound here are created in InitializeFields; calling this before them
            // would find null properties.
            IpAddress.SetReference(deviceDtm, nameof(IpAddress));
            Subnet.SetReference(network, nameof(network.ipSubnetMask));
            Gateway.SetReference(network, nameof(network.ipDefaultGateway));
            // A gateway equal to the device's own address counts as no gateway; OnChangedIpAddress
            // and OnChangedUseGateway keep to the same rule by copying the IP address into the
            // gateway field.
            UseGateway.SetValue(network.ipDefaultGateway != network.ipAddress);

            UserId.SetReference(dtm, "ArId");

            DiagnosticAlarmActive.SetReference(deviceDtm, nameof(DiagnosticAlarmActive));

            DisplayStationName.SetReference(deviceDtm, "DisplayStationName");

            IsActive.SetReference(deviceDtm, nameof(IsActive));

            DeleteArpCache.SetReference(deviceDtm, "DeleteARPCache");

            // The send clock options are filled before the control is bound to the stored send
            // clock factor below.
            SendClockFactor.SetValues(GetSendClockFactors(deviceAccessPointItem));

            var parameterizationData = deviceDtm.DeviceList.Device[0].TimingProperties;
            // Device[0], AR[0], ModuleList[0] and SubModuleList[0] are assumed to exist; the
            // watchdog factor is stored on the first submodule of the first module.
            WatchDog.SetReference(deviceDtm.DeviceList.Device[0].AR[0].ModuleList[0].SubModuleList[0], "watchdogFactor");
            ReductionRatio.SetReference(parameterizationData.ReductionRatio[0], "reductionRatio");
            SendClockFactor.SetReference(parameterizationData.SendClockFactor[0], "sendClockFactor");

            ReductionRatio.ValidationCallback = ValidateReductionRatio;

            gsdmlProxy = new GsdmlProxy(deviceDtm.Profile, deviceAccessPointItem);
            var parameterProvider = new ParametersProvider(gsdmlProxy, deviceDtm.DtmMessageNotifier);
            // The catalog of insertable modules is filled only when the editor allows changes; the
            // slots below are filled in either case.
            if (!ModuleEditorViewModel.IsReadOnly)
            {
                var moduleConverter = new GsdmlModuleToViewModelMapper(gsdmlProxy, parameterProvider);
                var submoduleConverter = new GsdmlSubmoduleToViewModelMapper(gsdmlProxy, parameterProvider);
                var modulesCatalogProvider = new ModulesCatalogProvider(gsdmlProxy, moduleConverter, submoduleConverter);
                modulesCatalogProvider.GetModulesCatalog().ToList().ForEach(ModuleEditorViewModel.ModulesCatalog.Add);
            }

            var submoduleCatalog = new DtmModuleToViewModelMapper(gsdmlProxy, parameterProvider);
            var slotsProvider = new SlotViewModelsProvider(gsdmlProxy, submoduleCatalog);
            var moduleList = deviceDtm.GetAr().ModuleList;
            // Slots are built from the modules already configured in the DTM's AR, so the editor
            // opens with the current configuration.
            slotsProvider.GetSlotViewModels(moduleList, ModuleEditorViewModel).ToList().ForEach(ModuleEditorViewModel.Slots.Add);

            ModuleEditorViewModel.SlotEditorViewModel.OwnerDtm = dtm;
            // EndInit is called only after the catalog, slots and owner DTM are set.
            ModuleEditorViewModel.EndInit();
        }

        /// <summary>
        /// Detaches the User Interface extension from its DTM.
        /// </summary>
        protected override void DetachFromDtm()
        {
            // Re-reads the owner so the handler added in AttachToDtm is removed from the same DTM.
            deviceDtm = (GenericProfinetDeviceDtm)Owner;
            deviceDtm.CanCallReplaceDtm -= DeviceDtmOnCanCallReplaceDtm;
        }

        /// <summary>
        /// Initializes the DTM User Interface.
        /// </summary>
        protected override void InitializeFields()
        {
            // Controls are created in display order; each Create call appends the control to the
            // tab.
            NetworkTab = CreateTab("ProfinetDeviceSettings_Network");
            NetworkTab.Create<IDtmCaption>("ProfinetDeviceSettings_IP_settings");
            // IP address
            IpAddress = NetworkTab.Create<IDtmEditField>("ProfinetDeviceSettings_IP_address");
            IpAddress.OnChanged += OnChangedIpAddress;
            IpAddress.Regex = RegularExpressions.IpAddress;
            // Subnet mask
            Subnet = NetworkTab.Create<IDtmEditField>("ProfinetDeviceSettings_Subnet_Mask");
            Subnet.Regex = RegularExpressions.ProfinetSubnetMask;
            Subnet.OnChanged += OnChangedSubnet;
            // Use gateway
            UseGateway = NetworkTab.Create<IDtmCheckBox>("ProfinetDeviceSettings_UseGateway");
            UseGateway.OnChanged += OnChangedUseGateway;
            // Gateway address
            Gateway = NetworkTab.Create<IDtmEditField>("ProfinetDeviceSettings_Gateway");
            // Disabled until the "use gateway" box is checked; OnChangedUseGateway toggles it.
            Gateway.Enabled = false;
            Gateway.Regex = RegularExpressions.IpAddress;
            // The gateway is checked against IP address and subnet together, so the IP and subnet
            // change handlers re-run this validation.
            Gateway.ValidationCallback = ValidateGatewayAddress;
            // PROFINET
            NetworkTab.Create<IDtmCaption>("ProfinetDeviceSettings_PROFINET_settings");

            DisplayStationName = NetworkTab.Create<IDtmEditField>("ProfinetDeviceSettings_PROFINET_Name");
            DisplayStationName.ValidationCallback = ValidateStationName;
            // Each edit refreshes the encoded name label below it.
            DisplayStationName.OnChanged += (sender, args) => OnChangedDisplayStationName();

            StationName = NetworkTab.Create<IDtmLabel>("ProfinetDeviceSettings_PROFINET_EncodedName");

            IsActive = NetworkTab.Create<IDtmCheckBox>("ProfinetDeviceSettings_Active_at_startup");
            UserId = NetworkTab.Create<IDtmEditField>("ProfinetDeviceSettings_User_Id");
            UserId.Regex = RegularExpressions.ProfinetUserId;
            DeleteArpCache = NetworkTab.Create<IDtmCheckBox>("DeleteARPCache");
            DiagnosticAlarmActive = NetworkTab.Create<IDtmCheckBox>("DiagnosticAlarmActive");
            NetworkTab.Create<IDtmCaption>("ProfinetDeviceSettings_UpdateFrequency");
            SendClockFactor = NetworkTab.Create<IDtmComboBox>("ProfinetDeviceSettings_Send_Clock_Factor");
            // Shown read-only, yet its change handler still rebuilds the reduction ratio list
            // whenever its value changes.
            SendClockFactor.Enabled = false;
            SendClockFactor.OnChanged += OnChangedSendClockFactor;
            ReductionRatio = NetworkTab.Create<IDtmComboBox>("ProfinetDeviceSettings_Reduction_Ratio");
            // Chains on to the watchdog list, which depends on both send clock and reduction
            // ratio.
            ReductionRatio.OnChanged += OnChangedReductionRatio;
            WatchDog = NetworkTab.Create<IDtmComboBox>("ProfinetDeviceSettings_Watch_Dog");

            ModuleEditorTab = CreateTab("ProfinetDeviceSettings_Modules");
            var moduleEditorView = ModuleEditorTab.Create<ModuleEditorView>("ProfinetDeviceSettings_Modules", DockStyle.Fill);
            ModuleEditorViewModel = new ModuleEditorViewModel();
            // Supplies the editor with the signal connections of a slot, answered by
            // ModuleEditorViewModelGetConnectionsFromSlot.
            ModuleEditorViewModel.GetConnectionsFromSlot += ModuleEditorViewModelGetConnectionsFromSlot;
            moduleEditorView.DataContext = ModuleEditorViewModel;
        }

        /// <summary>
        /// Returns the signal connections that touch the given slot, or an empty list when the site
        /// offers no signal connection service.
        /// </summary>
        private IList<Syritia.SignalConnection.IConnection> ModuleEditorViewModelGetConnectionsFromSlot(ISite site, SlotDescription slot, System.Collections.ObjectModel.ReadOnlyCollection<Syritia.Fdt.Container.IDtmSignal> signals)
        {
            // Signals are cast to PROFINET IO channels to read their slot number, and kept when it
            // equals the slot index.
            var signalsFromSlot = signals.Where(x => ((Syritia.Fdt.Container.XmlWrapper.IFdtProfinetIOChannel)x).SlotNumber == slot.Index);
            var signalConnectionService = site.GetService(typeof(Syritia.SignalConnection.ISignalConnectionService)) as Syritia.SignalConnection.ISignalConnectionService;
            var result = new List<Syritia.SignalConnection.IConnection>();
            if (signalConnectionService != null)
            {
                foreach (var signalFromSlot in signalsFromSlot)
                {
                    // A connection counts when either end's system name is a suffix of the channel
                    // path; a connection matching several signals is added once per match.
                    result.AddRange(signalConnectionService.Connections.AllConnections.Where(connection => signalFromSlot.ChannelPath.EndsWith(connection.To.SignalSystemName) || signalFromSlot.ChannelPath.EndsWith(connection.From.SignalSystemName)));
                }
            }
            return result;
        }

        /// <summary>
        /// Keeps the encoded name label in step with the entered station name.
        /// </summary>
        private void OnChangedDisplayStationName()
        {
            var name = DisplayStationName.Value as string;
            if (name == null)
            {
                StationName.Visible = false;
                return;
            }

            var profinetNameOfStation = new ProfinetNameOfStation(name);
            // The label is shown only for a valid name that needed encoding, and then shows its
            // Punycode form; an empty value or a plain valid name hides it.
            if (profinetNameOfStation.ValidationResult.IsValid && profinetNameOfStation.Encoded)
            {
                StationName.Visible = true;
                StationName.Value = profinetNameOfStation.Punycode;
            }
            else
            {
                StationName.Visible = false;
            }

        }

        /// <summary>
        /// Executed before applying all values
        /// </summary>
        protected override void OnApply()
        {
            // Re-sets the checkbox to its own value before the other values are applied.
            UseGateway.SetValue(UseGateway.Value);
            var dtm = (GenericProfinetDeviceDtm)Owner;
            var moduleWrappersProvider = new DtmModuleWrappersProvider(gsdmlProxy);
            var slotViewModelToDtmModuleConverter = new SlotViewModelToDtmModuleMapper(gsdmlProxy, moduleWrappersProvider, dtm.GetAr().ModuleList);
            // The wrappers keep each resulting DTM module as OriginalModule, which forms the new
            // module list.
            var moduleWrappers = slotViewModelToDtmModuleConverter.MapSlotViewModelsToDtmModules(ModuleEditorViewModel.Slots).ToList();
            var dtmModuleList = moduleWrappers.Select(m => m.OriginalModule).ToList();
            var profinetParameterSerializer = new ProfinetParameterSerializer();

            var ar = dtm.GetAr();
            #region write parameter data from viewmodels to dtm

            var parametersWriter = new ParametersWriter(ar, dtmModuleList, gsdmlProxy, profinetParameterSerializer);
            // Parameter data is written into the new module objects before they replace the AR's
            // module list.
            parametersWriter.WriteParameterDataToDtm(ModuleEditorViewModel.Slots);
            #endregion
            // Notifications stay suspended while the module list, channel configuration and
            // channel addresses change, so listeners see only the finished state after
            // ParameterChanged.
            dtm.SuspendNotifications();
            ar.ModuleList = dtmModuleList;
            dtm.UpdateChannelsConfiguration(moduleWrappers);
            // Channel addresses are computed after the channels are updated from the new modules,
            // since they depend on them.
            dtm.ComputeChannelAddresses();
            dtm.ParameterChanged.Notify();
            dtm.ResumeNotifications();
            // Clears the editor's modified state only after the DTM holds the new configuration.
            ModuleEditorViewModel.ResetModified();
        }

        /// <summary>
        /// Answers the DTM's question whether it may be replaced; if this UI can close, it agrees,
        /// marks itself unmodified and closes.
        /// </summary>
        private void DeviceDtmOnCanCallReplaceDtm(object sender, Function.ReplaceProfinetDevice.BoolEventArgs eventArgs)
        {
            if (!CanClose)
            {
                return;
            }

            eventArgs.Value = true;
            Modified = false;
            Close(true);
        }

        /// <summary>
        /// Returns the numeric address of the field's text, or -1 when the field or its value is
        /// null or the text does not parse; callers treat any negative result as invalid.
        /// </summary>
        private static long ParseIpAddress(IDtmEditField field)
        {
            if (field?.Value == null)
            {
                return -1;
            }

            if (!IPAddress.TryParse(field.Value.ToString(), out var ipv4Address))
            {
                return -1;
            }

            return ipv4Address.Address;
        }

        /// <summary>
        /// Only a modified selection of ratio "1" is checked against the communication channel;
        /// every other case passes.
        /// </summary>
        private bool ValidateReductionRatio(IDtmComboBox dtmComboBox)
        {
            bool validationResult = true;
            if (dtmComboBox?.SelectedItem != null && dtmComboBox.Modified && dtmComboBox.SelectedItem.ToString() == "1")
            {
                validationResult = communicationChannel.ValidateReductionTime(true);
            }

            return validationResult;
        }

        /// <summary>
        /// Maps each send clock factor to its period in milliseconds, e.g. 64 becomes "2 ms";
        /// without send clock data in the timing properties, only factor 32 ("1 ms") is offered.
        /// </summary>
        private Dictionary<object, string> GetSendClockFactors(IDeviceAccessPointItem deviceAccessPointItem)
        {
            var sendClocks = deviceAccessPointItem.GetTimingProperties()?.SendClock;
            IList<ushort> sendClockFactors = sendClocks != null ? sendClocks.Values : new ushort[] { 32 };
            var sendClockValues = new Dictionary<object, string>();
            foreach (var value in sendClockFactors)
            {
                // Text uses the owner's culture, so the decimal separator follows it, e.g. 8
                // becomes "0.25 ms" or "0,25 ms".
                sendClockValues.Add(value, (value * BasicClockTick).ToString(Owner.CurrentCulture) + " ms");
            }
            return sendClockValues;
        }
        private void OnChangedIpAddress(object sender, EventArgs e)
        {
            if (!UseGateway.Value)
            {
                // Without a gateway, the gateway mirrors the IP address, keeping the "equal means
                // none" rule used when attaching.
                Gateway.Value = IpAddress.Value;
            }

            // The gateway is revalidated because its subnet check depends on the IP address.
            Gateway.ValidateData();
        }

        private void OnChangedReductionRatio(object sender, EventArgs e)
        {
            UpdateWatchdogFactor();
        }

        private void OnChangedSendClockFactor(object sender, EventArgs e)
        {
            UpdateReductionRatio();
        }

        private void OnChangedSubnet(object sender, EventArgs e)
        {
            Gateway.ValidateData();
        }

        private void UpdateReductionRatio()
        {
            // The selected send clock factor is read back as the ushort key stored by
            // GetSendClockFactors.
            var sendClockFactor = (ushort)SendClockFactor.SelectedItem;

            var reductionRatios = ((GenericProfinetDeviceDtm)Owner).DeviceAccessPointItem.GetReductionRatios(sendClockFactor);
            var reductionRatioValues = new Dictionary<object, string>();
            // Intervals shorter than the device's minimum interval are dropped; with
            // MinDeviceInterval 64 the minimum is 2 ms, so at send clock 32 ratio 1 (1 ms) is left
            // out and ratio 2 (2 ms) stays.
            var minimumSendIntervalInMilliSeconds = ((GenericProfinetDeviceDtm)Owner).DeviceAccessPointItem.MinDeviceInterval * BasicClockTick;
            foreach (var value in reductionRatios)
            {
                var sendIntervalInMilliSeconds = value * sendClockFactor * BasicClockTick;
                if (sendIntervalInMilliSeconds >= minimumSendIntervalInMilliSeconds)
                {
                    reductionRatioValues.Add(value, sendIntervalInMilliSeconds.ToString(Owner.CurrentCulture) + " ms");
                }
            }
            ReductionRatio.SetValues(reductionRatioValues);
            // The watchdog choices are rebuilt too, because they depend on the new ratio list.
            UpdateWatchdogFactor();
        }

        private void UpdateWatchdogFactor()
        {
            if (ReductionRatio.SelectedItem == null)
            {
                return;
            }

            if (SendClockFactor.SelectedItem == null)
            {
                return;
            }

            // Base time is the send interval: send clock factor times tick times reduction ratio,
            // e.g. 32 * 0.03125 * 4 = 4 ms.
            var baseTime = (ushort)SendClockFactor.SelectedItem * BasicClockTick;
            baseTime *= (ushort)ReductionRatio.SelectedItem;
            var watchdogFactors = new List<object>();
            // Offers multiples of 3 while the resulting timeout stays within 1920 ms and the
            // factor within 255; at a 16 ms base time the list is 3 to 120, at 1 ms it is 3 to
            // 255.
            for (ushort value = 3; (value * baseTime <= 1920) && (value <= 255); value += 3)
            {
                watchdogFactors.Add(value);
            }

            WatchDog.SetValues(watchdogFactors);
        }

        // ReSharper disable once UnusedParameter.Local
        private void OnChangedUseGateway(object sender, EventArgs e)
        {
            // Unchecking also copies the IP address into the gateway, as OnChangedIpAddress does.
            Gateway.Enabled = UseGateway.Value;
            if (!UseGateway.Value)
            {
                Gateway.Value = IpAddress.Value;
            }
        }

        private bool ValidateGatewayAddress(IDtmEditField control)
        {
            var addrValue = ParseIpAddress(IpAddress);
            if (addrValue < 0)
            {
                return false;
            }

            var maskValue = ParseIpAddress(Subnet);
            if (maskValue < 0)
            {
                return false;
            }

            var gwValue = ParseIpAddress(Gateway);
            if (gwValue < 0)
            {
                return false;
            }

            // Both sides use the same byte order from ParseIpAddress, so masking and comparing
            // works regardless of it.
            return (addrValue & maskValue) == (gwValue & maskValue);
        }

        /// <summary>
        /// Fails without a name or without a system tag on the device DTM; otherwise the
        /// communication channel decides and its error text becomes the field's tooltip.
        /// </summary>
        private bool ValidateStationName(IDtmEditField dtmEditField)
        {
            var stationName = dtmEditField.Value?.ToString();
            if (stationName == null)
            {
                return false;
            }

            var systemTag = deviceDtm?.SystemTag;
            if (string.IsNullOrEmpty(systemTag))
            {
                return false;
            }

            var profinetNameOfStation = new ProfinetNameOfStation(stationName);
            var validationResult = communicationChannel.ValidateStationName(profinetNameOfStation, systemTag);
            dtmEditField.ValidationErrorToolTip = validationResult.ValidationErrorsAsString;
            return validationResult.IsValid;
        }
        #endregion

        #region Sub-components

        /// <summary>
        /// Bound in AttachToDtm to the device DTM's "DeleteARPCache" value.
        /// </summary>
        private IDtmCheckBox DeleteArpCache;

        private IDtmCheckBox DiagnosticAlarmActive
        {
            get;
            set;
        }

        private IDtmEditField Gateway
        {
            get;
            set;
        }

        private IDtmEditField IpAddress
        {
            get;
            set;
        }

        private IDtmCheckBox IsActive
        {
            get;
            set;
        }

        private IDtmTabPage ModuleEditorTab
        {
            get;
            set;
        }

        private ModuleEditorViewModel ModuleEditorViewModel
        {
            get;
            set;
        }

        private IDtmTabPage NetworkTab
        {
            get;
            set;
        }

        private IDtmComboBox ReductionRatio
        {
            get;
            set;
        }

        private IDtmComboBox SendClockFactor
        {
            get;
            set;
        }

        private IDtmEditField DisplayStationName
        {
            get;
            set;
        }

        private IDtmEditField Subnet
        {
            get;
            set;
        }

        private IDtmCheckBox UseGateway
        {
            get;
            set;
        }

        private IDtmEditField UserId
        {
            get;
            set;
        }

        private IDtmComboBox WatchDog
        {
            get;
            set;
        }
        /// <summary>
        /// Validation source taken from the parent communication DTM in AttachToDtm; null before
        /// that.
        /// </summary>
        private ICommunicationChannelValidation communicationChannel;
        #endregion
    }
}
