/*
 * Rollout exception whose message embeds the name of the rollout that could not be found.
 */
using System;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    [Serializable]
    public class RolloutNotFoundException : RolloutException
    {
        public RolloutNotFoundException(string name) : base($"The rollout '{name}' was not found.")
        {
        }
    }
}
