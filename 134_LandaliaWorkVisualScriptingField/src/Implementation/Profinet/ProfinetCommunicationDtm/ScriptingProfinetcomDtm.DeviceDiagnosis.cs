/*
 * Gives scripts the device-diagnosis settings of the wrapped Profinet communication DTM. Four
 * signals are covered: bus error, maintenance request, maintenance demand and diagnostic alarm.
 * Each signal has an enable flag, an invert flag and a ushort index, and every property forwards
 * straight to the DTM member of the same name. Nothing is cached or checked here, so only the DTM
 * decides whether a value, such as an index, is accepted.
 */
using Landalia.WorkVisual.Scripting.FieldbusConfiguration.Interfaces.Profinet.ProfinetCommunicationDtm;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation.Profinet.ProfinetCommunicationDtm
{
    public class ScriptingProfinetComDtmDeviceDiagnosis : IScriptingProfinetComDtmDeviceDiagnosis
    {
        /// <summary>
        /// This is the only state the class holds. It is assigned once, and a null is not rejected
        /// until a property is used.
        /// </summary>
        private readonly BelneVel.Dtms.Profinet.ProfinetCommunicationDtm profinetComDtm;

        public ScriptingProfinetComDtmDeviceDiagnosis(BelneVel.Dtms.Profinet.ProfinetCommunicationDtm profinetComDtm)
        {
            this.profinetComDtm = profinetComDtm;
        }

        public bool EnableBusErrorBit
        {
            get => this.profinetComDtm.EnableBusErrorBit;
            set => this.profinetComDtm.EnableBusErrorBit = value;
        }

        public bool InvertBusErrorBit
        {
            get => this.profinetComDtm.InvertBusErrorBit;
            set => this.profinetComDtm.InvertBusErrorBit = value;
        }

        /// <summary>
        /// The index is passed through as a ushort, from 0 to 65535. This wrapper does not check
        /// for any narrower range or for clashes among the four indexes.
        /// </summary>
        public ushort IndexBusError
        {
            get => this.profinetComDtm.IndexBusError;
            set => this.profinetComDtm.IndexBusError = value;
        }

        public bool EnableMaintenanceRequestBit
        {
            get => this.profinetComDtm.EnableMaintenanceRequestBit;
            set => this.profinetComDtm.EnableMaintenanceRequestBit = value;
        }

        public bool InvertMaintenanceRequestBit
        {
            get => this.profinetComDtm.InvertMaintenanceRequestBit;
            set => this.profinetComDtm.InvertMaintenanceRequestBit = value;
        }

        public ushort IndexMaintenanceRequest
        {
            get => this.profinetComDtm.IndexMaintenanceRequest;
            set => this.profinetComDtm.IndexMaintenanceRequest = value;
        }

        public bool EnableMaintenanceDemandBit
        {
            get => this.profinetComDtm.EnableMaintenanceDemandBit;
            set => this.profinetComDtm.EnableMaintenanceDemandBit = value;
        }

        public bool InvertMaintenanceDemandBit
        {
            get => this.profinetComDtm.InvertMaintenanceDemandBit;
            set => this.profinetComDtm.InvertMaintenanceDemandBit = value;
        }

        public ushort IndexMaintenanceDemand
        {
            get => this.profinetComDtm.IndexMaintenanceDemand;
            set => this.profinetComDtm.IndexMaintenanceDemand = value;
        }

        public bool EnableDiagnosticAlarmBit
        {
            get => this.profinetComDtm.EnableDiagnosticAlarmBit;
            set => this.profinetComDtm.EnableDiagnosticAlarmBit = value;
        }

        public bool InvertDiagnosticAlarmBit
        {
            get => this.profinetComDtm.InvertDiagnosticAlarmBit;
            set => this.profinetComDtm.InvertDiagnosticAlarmBit = value;
        }

        public ushort IndexDiagnosticAlarm
        {
            get => this.profinetComDtm.IndexDiagnosticAlarm;
            set => this.profinetComDtm.IndexDiagnosticAlarm = value;
        }
    }
}
