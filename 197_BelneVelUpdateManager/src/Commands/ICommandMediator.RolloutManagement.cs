using System.Collections.Generic;
using BelneVel.Update.ClientUtils;
using BelneVel.Update.ClientUtils.RolloutManagement;

namespace BelneVel.UpdateManager.Commands
{
    /// <summary>
    /// What the rollout management dialog asks of the opened editors.
    /// </summary>
    public partial interface ICommandMediator
    {
        /// <summary>
        /// Gets the opened rollout of the given name, or null when no rollout editor shows it.
        /// </summary>
        IRollout GetRollout(string name);

        /// <summary>
        /// Gets the rollouts of all opened rollout editors.
        /// </summary>
        IEnumerable<IRollout> GetOpenedRollouts();

        /// <summary>
        /// Gets the connection data of the targets selected in the update monitor.
        /// </summary>
        IEnumerable<TargetConnectionInfo> GetRolloutTargets();
    }
}
