/*
 * The script contract for four diagnosis signals, each with read-write enable and invert flags and
 * a ushort index.
 */
namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Interfaces.Profinet.ProfinetCommunicationDtm
{
    public interface IScriptingProfinetComDtmDeviceDiagnosis
    {
        bool EnableBusErrorBit { get; set; }

        bool EnableDiagnosticAlarmBit { get; set; }

        bool EnableMaintenanceDemandBit { get; set; }

        bool EnableMaintenanceRequestBit { get; set; }

        /// <summary>
        /// The ushort type limits each index to 0 through 65535.
        /// </summary>
        ushort IndexBusError { get; set; }

        ushort IndexDiagnosticAlarm { get; set; }

        ushort IndexMaintenanceDemand { get; set; }

        ushort IndexMaintenanceRequest { get; set; }

        bool InvertBusErrorBit { get; set; }

        bool InvertDiagnosticAlarmBit { get; set; }

        bool InvertMaintenanceDemandBit { get; set; }

        bool InvertMaintenanceRequestBit { get; set; }
    }
}
