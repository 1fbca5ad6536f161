/*
 * Persisted state of one rollout target: its connection, the ids of jobs started for it, the last
 * job state (null until one is known), and its error and schedule states. JobIds starts empty.
 */
using System.Collections.Generic;
using BelneVel.Update.Core;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    public class RolloutTargetData
    {
        public TargetConnectionInfo ConnectionInfo { get; set; }

        public List<string> JobIds { get; set; } = new List<string>();

        public UpdateJobState? LastJobState { get; set; }

        public ErrorState ErrorState { get; set; }

        public ScheduleState ScheduleState { get; set; }
    }
}
