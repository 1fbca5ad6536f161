/*
 * Scheduling status of a single rollout target, exposed as IRolloutTarget.ScheduleState.
 */
namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    public enum ScheduleState
    {
        None,
        Scheduled,
        Canceled,
        Connecting,
        NotScheduled,
        Postponed
    }
}
