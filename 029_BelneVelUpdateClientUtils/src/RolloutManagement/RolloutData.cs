/*
 * Plain persistence shape of a rollout. Targets starts as an empty list, so a fresh instance never
 * yields null targets; the other properties stay null or default until they are set.
 */
using System.Collections.Generic;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    /// <summary>
    /// A rollout as the persistence stores it.
    /// </summary>
    public class RolloutData
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string InstructionFile { get; set; }

        public RolloutSettings Settings { get; set; }

        public RolloutState State { get; set; }

        public List<RolloutTargetData> Targets { get; set; } = new List<RolloutTargetData>();
    }
}
