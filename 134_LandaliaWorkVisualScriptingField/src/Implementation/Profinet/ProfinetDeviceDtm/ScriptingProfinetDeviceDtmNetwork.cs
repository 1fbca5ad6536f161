/*
 * Lets scripts read and set the network, identity and timing settings of a Profinet device DTM.
 * Each property passes straight through to the wrapped DTM or its DeviceList. The class keeps no
 * state besides the DTM reference, so every read shows the DTM's current values. Timing and
 * watchdog settings address only the first entry of each list they touch. The value-list methods
 * supply the choices for the timing and watchdog settings.
 */
namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation.Profinet.ProfinetDeviceDtm
{
    using System.Collections.Generic;
    using Interfaces.Profinet.ProfinetDeviceDtm;
    using BelneVel.Dtms.Base.Base;
    using BelneVel.Dtms.Profinet;
    using BelneVel.Dtms.Profinet.UserInterface;

    public class ScriptingProfinetDeviceDtmNetwork : IScriptingProfinetDeviceDtmNetwork
    {
        private readonly GenericProfinetDeviceDtm deviceDtm;

        public ScriptingProfinetDeviceDtmNetwork(GenericProfinetDeviceDtm deviceDtm)
        {
            this.deviceDtm = deviceDtm;
        }

        public string IpAddress
        {
            get => this.deviceDtm.IpAddress;
            set => this.deviceDtm.IpAddress = value;
        }

        public string SubnetMask
        {
            get => this.deviceDtm.DeviceList.Network.ipSubnetMask;
            set => this.deviceDtm.DeviceList.Network.ipSubnetMask = value;
        }

        public string Gateway
        {
            get => this.deviceDtm.DeviceList.Network.ipDefaultGateway;
            set => this.deviceDtm.DeviceList.Network.ipDefaultGateway = value;
        }

        public string DeviceName
        {
            get => this.deviceDtm.DisplayStationName;
            set => this.deviceDtm.DisplayStationName = value;
        }

        public bool IsActive
        {
            get => this.deviceDtm.IsActive;
            set => this.deviceDtm.IsActive = value;
        }

        /// <summary>
        /// Shown to scripts as UserId but stored in the DTM's ArId.
        /// </summary>
        public ushort UserId
        {
            get => this.deviceDtm.ArId;
            set => this.deviceDtm.ArId = value;
        }

        public bool DeleteArpCache
        {
            get => this.deviceDtm.DeleteARPCache;
            set => this.deviceDtm.DeleteARPCache = value;
        }

        public bool DisplayDiagnosticAlarmAsMessage
        {
            get => this.deviceDtm.DiagnosticAlarmActive;
            set => this.deviceDtm.DiagnosticAlarmActive = value;
        }

        /// <summary>
        /// Reads and writes DisableMultipleInterfaceMode directly, with no inversion between the
        /// two names.
        /// </summary>
        public bool UseLLDPV22ForTopologyCheck
        {
            get => this.deviceDtm.DisableMultipleInterfaceMode;
            set => this.deviceDtm.DisableMultipleInterfaceMode = value;
        }

        /// <summary>
        /// Only the first send clock factor entry of the first device is read or written, and an
        /// empty list there throws.
        /// </summary>
        public ushort SendClockFactor
        {
            get => this.deviceDtm.DeviceList.Device[0].TimingProperties.SendClockFactor[0].sendClockFactor;
            set => this.deviceDtm.DeviceList.Device[0].TimingProperties.SendClockFactor[0].sendClockFactor = value;
        }

        public ushort ReductionRatio
        {
            get => this.deviceDtm.DeviceList.Device[0].TimingProperties.ReductionRatio[0].reductionRatio;
            set => this.deviceDtm.DeviceList.Device[0].TimingProperties.ReductionRatio[0].reductionRatio = value;
        }

        /// <summary>
        /// Gives the ReductionRatio options the access point allows for the given send clock
        /// factor, with display text in the current culture.
        /// </summary>
        public IDictionary<object, string> ReductionRatioValues(ushort sendClockFactor)
        {
            return this.deviceDtm.DeviceAccessPointItem.ReductionRatioValues(sendClockFactor, System.Globalization.CultureInfo.CurrentCulture);
        }

        public IDictionary<object, string> SendClockFactors()
        {
            return this.deviceDtm.DeviceAccessPointItem.GetSendClockFactors(System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Delegates entirely to the static Extentions helper and uses neither this DTM nor its
        /// stored settings. Pass in the values you intend to set.
        /// </summary>
        public IEnumerable<object> WatchDogValues(ushort reductionRatio, ushort sendClockFactor)
        {
            return Extentions.WatchDogValues(reductionRatio, sendClockFactor);
        }

        /// <summary>
        /// Stored on the first submodule of the first module in Device[0].AR[0]; other submodules
        /// keep their own factors.
        /// </summary>
        public ushort WatchdogFactor
        {
            get => this.deviceDtm.DeviceList.Device[0].AR[0].ModuleList[0].SubModuleList[0].watchdogFactor;
            set => this.deviceDtm.DeviceList.Device[0].AR[0].ModuleList[0].SubModuleList[0].watchdogFactor = value;
        }
    }
}
