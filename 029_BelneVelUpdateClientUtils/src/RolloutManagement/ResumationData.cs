using System.Collections.Concurrent;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    /// <summary>
    /// Targets of a resumed rollout: those to reconnect and those whose jobs are waited for.
    /// </summary>
    internal class ResumationData
    {
        public ResumationData(Rollout rollout, BlockingCollection<IInternalRolloutTarget> targetsToResume)
        {
            Rollout = rollout;
            TargetsToResume = targetsToResume;
            TargetCount = targetsToResume.Count;
        }

        public Rollout Rollout { get; }

        public BlockingCollection<IInternalRolloutTarget> TargetsToResume { get; }

        public BlockingCollection<IInternalRolloutTarget> TargetsToWaitFor { get; set; }

        public int TargetCount { get; }
    }
}
