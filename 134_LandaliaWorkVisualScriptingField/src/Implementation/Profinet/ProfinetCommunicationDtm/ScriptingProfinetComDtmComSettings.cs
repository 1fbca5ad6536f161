/*
 * Gives scripts the communication settings of a Profinet communication DTM by forwarding every
 * property to the wrapped BelneVel DTM. Reads and writes act on that object directly, with nothing
 * cached or validated here. Several script names differ from the DTM members they map to, so check
 * the mapping before cross-referencing. Three methods supply the allowed choices. The
 * compatibility-mode table comes from the DTM's ControllerVersion and IsVKRC, while the I/O-count
 * and ProfiSafe lists depend only on a mode string passed in.
 */
using Landalia.WorkVisual.Scripting.FieldbusConfiguration.Interfaces.Profinet.ProfinetCommunicationDtm;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common.Enums;
using BelneVel.Dtms.Profinet;
using BelneVel.Dtms.Profinet.UserInterface;
using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation.Profinet.ProfinetCommunicationDtm
{
    /// <summary>
    /// Internal, so code outside this assembly works with it through
    /// IScriptingProfinetComDtmComSettings.
    /// </summary>
    internal class ScriptingProfinetComDtmComSettings : IScriptingProfinetComDtmComSettings
    {
        /// <summary>
        /// Every accessor reads and writes this one DTM. The constructor does not reject null, so a
        /// null only shows up as a NullReferenceException on the first property access.
        /// </summary>
        private readonly BelneVel.Dtms.Profinet.ProfinetCommunicationDtm profinetComDtm;

        public ScriptingProfinetComDtmComSettings(BelneVel.Dtms.Profinet.ProfinetCommunicationDtm profinetComDtm)
        {
            this.profinetComDtm = profinetComDtm;
        }

        /// <summary>
        /// The script's DeviceName maps to the DTM's StationName, not to the DTM's DeviceName.
        /// </summary>
        public string DeviceName
        {
            get => this.profinetComDtm.StationName;
            set => this.profinetComDtm.StationName = value;
        }

        public string SnmpPassword
        {
            get => this.profinetComDtm.SnmpPassword;
            set => this.profinetComDtm.SnmpPassword = value;
        }

        public bool ActivateDeviceStack
        {
            get => this.profinetComDtm.UseDeviceStack;
            set => this.profinetComDtm.UseDeviceStack = value;
        }

        /// <summary>
        /// The setter casts the int straight to ProfiSafeMode, so an int that names no enum member
        /// is stored as it is. The getter returns the enum's underlying value.
        /// </summary>
        public int ProfiSafeConfiguration
        {
            get => (int)this.profinetComDtm.ProfiSafeMode;
            set => this.profinetComDtm.ProfiSafeMode = (ProfiSafeMode)value;
        }

        public ushort NumberOfIos
        {
            get => this.profinetComDtm.NumberOfIOs;
            set => this.profinetComDtm.NumberOfIOs = value;
        }

        /// <summary>
        /// CompatibilityMode is stored in the DTM's DeviceName property.
        /// </summary>
        public string CompatibilityMode
        {
            get => this.profinetComDtm.DeviceName;
            set => this.profinetComDtm.DeviceName = value;
        }
        
        public uint UpdateTimeSlave
        {
            get => this.profinetComDtm.SlaveBusCycleTime;
            set => this.profinetComDtm.SlaveBusCycleTime = value;
        }
        
        public uint BusTimeOutSlave
        {
            get => this.profinetComDtm.SlaveBusTimeout;
            set => this.profinetComDtm.SlaveBusTimeout = value;
        }

        public bool DisplayDiagnosticAlarmAsMessage
        {
            get => this.profinetComDtm.DiagnosticAlarmActive;
            set => this.profinetComDtm.DiagnosticAlarmActive = value;
        }

        public bool NestedDeviceAlarmToPlc// Geschachtelte Geräte/Modul-Alarme an SPS senden
        {
            get => this.profinetComDtm.NestedAlarmActive;
            set => this.profinetComDtm.NestedAlarmActive = value;
        }

        /// <summary>
        /// Maps to DiagnosticBitAlarmActive, whereas DisplayDiagnosticAlarmAsMessage above maps to
        /// DiagnosticAlarmActive.
        /// </summary>
        public bool SendDeviceSpecAlarmsToPlc
        {
            get => this.profinetComDtm.DiagnosticBitAlarmActive;
            set => this.profinetComDtm.DiagnosticBitAlarmActive = value;
        }

        public uint UpdateTimeMaster
        {
            get => this.profinetComDtm.MasterBusCycleTime;
            set => this.profinetComDtm.MasterBusCycleTime = value;
        }

        public uint BusTimeOutMaster
        {
            get => this.profinetComDtm.MasterBusTimeout;
            set => this.profinetComDtm.MasterBusTimeout = value;
        }

        public bool DisableMultipleInterfaceModeByUser
        {
            get => this.profinetComDtm.DisableMultipleInterfaceModeByUser;
            set => this.profinetComDtm.DisableMultipleInterfaceModeByUser = value;
        }

        /// <summary>
        /// Takes the mode as an argument instead of reading CompatibilityMode, so a caller can list
        /// the I/O counts for a mode before setting it.
        /// </summary>
        public IEnumerable<object> NumberOfIosValues(string selectedCompatibilityMode)
        {
            return Extentions.GetNumberOfIosSetValues(selectedCompatibilityMode);
        }

        public IDictionary<object, string> CompatibilityModeValues()
        {
            // Each call builds a new factory and keys the table on the DTM's current
            // ControllerVersion and IsVKRC, so changing either of these can change the result.
            var profiTable = new ProfinetCompatibilityFactory().GetProfinetTable(this.profinetComDtm.ControllerVersion, this.profinetComDtm.IsVKRC);

            return profiTable;
        }

        public IDictionary<object, string> ProfiSafeConfigurationValues(string selectedCompatibilityMode)
        {
            return Extentions.GetProfiSafeConfigValues(selectedCompatibilityMode);
        }
    }
}
