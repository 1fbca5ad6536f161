/*
 * Lists two alarm priorities, with User at 0 and Low at 1.
 */
namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public enum AlarmPriority
    {
        User,
        Low
    }
}
