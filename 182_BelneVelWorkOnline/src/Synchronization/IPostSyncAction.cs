/*
 * A step run after a sync action, given its parameters and the source and destination targets.
 */
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Synchronization.SyncActions;

namespace BelneVel.WorkOnline.Synchronization
{
    public interface IPostSyncAction
    {
        void Execute(ISyncActionParameters parameters, IConnectionTarget source, IConnectionTarget destination);
    }
}
