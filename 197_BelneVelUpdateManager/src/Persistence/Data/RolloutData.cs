/*
 * Pairs a rollout's last known target state with the optional job record tracking it.
 */
namespace BelneVel.UpdateManager.Persistence.Data
{
    using Update.ClientUtils;
    using JetBrains.Annotations;

    public class RolloutData
    {
        [CanBeNull]
        public JobInfo JobInfo { get; set; }
        public TargetRolloutState LastKnownState { get; set; }
    }
}
