/*
 * Four severities, from Fault (0) to Normal (3), each with an alias of equal value, such as Error
 * for Fault.
 */
namespace BelneVel.Dtms.Base.Enums
{
    public enum AlarmSeverity
    {
        Fault = 0,
        MaintenanceDemanded = 1,
        MaintenanceRequired = 2,
        Normal = 3,
        Error = Fault,
        Maintenance_demanded = MaintenanceDemanded,
        Maintenance_required = MaintenanceRequired,
        Information = Normal,
    }
}
