/*
 * The script-facing contract for Profinet communication settings: fourteen read-write properties
 * and three methods that return the permitted choices.
 */
using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Interfaces.Profinet.ProfinetCommunicationDtm
{
    public interface IScriptingProfinetComDtmComSettings
    {
        bool ActivateDeviceStack { get; set; }

        uint BusTimeOutMaster { get; set; }

        uint BusTimeOutSlave { get; set; }

        string CompatibilityMode { get; set; }

        string DeviceName { get; set; }

        bool DisableMultipleInterfaceModeByUser { get; set; }

        bool DisplayDiagnosticAlarmAsMessage { get; set; }

        bool NestedDeviceAlarmToPlc { get; set; }

        ushort NumberOfIos { get; set; }

        int ProfiSafeConfiguration { get; set; }

        bool SendDeviceSpecAlarmsToPlc { get; set; }

        string SnmpPassword { get; set; }

        uint UpdateTimeMaster { get; set; }

        uint UpdateTimeSlave { get; set; }

        IDictionary<object, string> CompatibilityModeValues();

        /// <summary>
        /// The I/O-count and ProfiSafe choices depend on a compatibility-mode string, so choose the
        /// mode first and then pick values from these lists.
        /// </summary>
        IEnumerable<object> NumberOfIosValues(string selectedCompatibilityMode);

        IDictionary<object, string> ProfiSafeConfigurationValues(string selectedCompatibilityMode);
    }
}
