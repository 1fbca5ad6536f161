namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    /// <summary>
    /// Lifecycle of a rollout.
    /// </summary>
    public enum RolloutState
    {
        Ready,
        Preparation,
        PreparationFailed,
        Active,
        Canceled,
        Monitoring,
        Finished,
        Deleted,
        Failed,

        /// <summary>
        /// Running states of the rollout management dialog's version: the update service stopped waiting for the
        /// targets, or the rollout was halted; like Active, a running rollout in these states cannot be run again.
        /// </summary>
        TimedOut,
        Paused
    }
}
