using System.Collections.Generic;
using BelneVel.CoreUtil.IO;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;

namespace BelneVel.UpdateManager.Persistence
{
    /// <summary>
    /// What the rollout management dialog reads of the stored rollouts.
    /// </summary>
    public partial interface IUpdateManagerPersistence
    {
        /// <summary>
        /// Gets the folders of the stored rollouts (one per rollout).
        /// </summary>
        IEnumerable<IDirectoryInfo> GetRollDirectoryInfos();

        /// <summary>
        /// Gets the stored data of one rollout (without credentials) and whether it was saved with credentials,
        /// or null when no rollout of that name is stored.
        /// </summary>
        KeyValuePair<RolloutDataExtended, bool>? GetRolloutData(string name);

        /// <summary>
        /// Gets the stored data of every rollout (without credentials) and whether each was saved with credentials.
        /// </summary>
        IEnumerable<KeyValuePair<RolloutDataExtended, bool>> GetRolloutDatas();
    }
}
