/*
 * Maintenance alarm states, each except Unknown carrying a short code in a Description attribute.
 */
using System.ComponentModel;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations
{
    public enum MaintenanceAlarmState
    {
        [Description("D")]
        Fault,

        [Description("MR")]
        MaintenanceRequired,

        [Description("MD")]
        MaintenanceDemanded,

        [Description("QD")]
        QualifiedDiagnosis,

        Unknown
    }
}
