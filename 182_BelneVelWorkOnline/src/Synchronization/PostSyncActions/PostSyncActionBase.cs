using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Synchronization.SyncActions;

namespace BelneVel.WorkOnline.Synchronization.PostSyncActions
{
    /// <summary>
    /// Base of the actions that run after a synchronization action has done its work.
    /// </summary>
    public abstract class PostSyncActionBase : IPostSyncAction
    {
        /// <summary>
        /// Runs the action for the synchronized element.
        /// </summary>
        public abstract void Execute(ISyncActionParameters parameters, IConnectionTarget source, IConnectionTarget destination);
    }
}
