/*
 * How an instruction set starts: automatically, manually or at ScheduledStartTime.
 */
namespace BelneVel.Update.Core
{
    public enum UpdateStartType
    {
        Automatic,
        Manual,
        Scheduled
    }
}
