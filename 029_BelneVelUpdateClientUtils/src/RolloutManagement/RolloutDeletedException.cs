/*
 * Thrown when an operation meets a rollout that was removed; it always carries the same fixed
 * message.
 */
using System;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    [Serializable]
    public class RolloutDeletedException : RolloutException
    {
        public RolloutDeletedException() : base("The rollout was deleted.")
        {
        }
    }
}
