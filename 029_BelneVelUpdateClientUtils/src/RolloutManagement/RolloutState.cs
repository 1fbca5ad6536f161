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
        Failed
    }
}
