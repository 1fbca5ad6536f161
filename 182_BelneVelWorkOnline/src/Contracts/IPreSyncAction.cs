/*
 * A step run before a sync action between source and destination, which can be undone through
 * Rollback.
 */
using BelneVel.WorkOnline.Synchronization.SyncActions;

namespace BelneVel.WorkOnline.Contracts
{
    public interface IPreSyncAction
    {
        void Execute(ISyncActionParameters parameters, IConnectionTarget source, IConnectionTarget destination);
        void Rollback();
    }
}
