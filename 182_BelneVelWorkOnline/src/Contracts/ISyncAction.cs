/*
 * One synchronization step from a source to a destination, with hooks that run before and after
 * it.
 */
using BelneVel.WorkOnline.Synchronization;

namespace BelneVel.WorkOnline.Contracts
{
    public interface ISyncAction
    {
        void Execute(IConnectionTarget source, IConnectionTarget destination);
        bool ExecuteOnDestination { get; set; }
        IPostSyncAction PostSyncAction { get; }
        IPreSyncAction PreSyncAction { get; }
    }
}
