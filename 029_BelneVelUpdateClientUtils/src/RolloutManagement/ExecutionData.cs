using System.Collections.Concurrent;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    /// <summary>
    /// Targets of one run; the workers take them from RemainingTargets.
    /// </summary>
    internal class ExecutionData
    {
        public ExecutionData(BlockingCollection<IInternalRolloutTarget> remainingTargets)
        {
            RemainingTargets = remainingTargets;
            TargetCount = remainingTargets.Count;
        }

        public BlockingCollection<IInternalRolloutTarget> RemainingTargets { get; }

        public int TargetCount { get; }
    }
}
