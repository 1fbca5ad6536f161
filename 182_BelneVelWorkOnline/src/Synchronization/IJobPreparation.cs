/*
 * Prepares a sync job by computing sync items, conflicts and sync actions, each with progress
 * reporting. IConflictLogic derives one conflict from a modification.
 */
using System.Collections.Generic;

namespace BelneVel.WorkOnline.Synchronization
{
    public interface IConflictLogic
    {
        SyncConflict ComputeConflict(BelneVel.WorkOnline.Contracts.Modification modification);
    }

    public interface IJobPreparation
    {
        IList<SyncItem> SyncItems { get; }
        void ComputeSyncItems(ISyncJobProgress progress);
        void ComputeConflicts(ISyncJobProgress progress);
        void ComputeSyncActions(ISyncJobProgress progress);
    }
}
