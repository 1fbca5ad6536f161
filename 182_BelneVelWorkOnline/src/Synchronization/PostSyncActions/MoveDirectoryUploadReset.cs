using JetBrains.Annotations;
using BelneVel.WorkOnline.Connections;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Modifications;
using BelneVel.WorkOnline.Synchronization.SyncActionParameters;
using BelneVel.WorkOnline.Synchronization.SyncActions;

namespace BelneVel.WorkOnline.Synchronization.PostSyncActions
{
    /// <summary>
    /// After a moved or renamed directory was uploaded it counts as synced at its new place: the
    /// moved and renamed flags are removed and its original path and name become the current
    /// ones.
    /// </summary>
    public class MoveDirectoryUploadReset : PostSyncActionBase
    {
        public override void Execute(ISyncActionParameters parameters, IConnectionTarget source, IConnectionTarget destination)
        {
            var modification = (parameters as DirectoryModificationParameters)?.Modification;
            if (modification == null)
            {
                return;
            }

            modification.Type = modification.Type.Remove(ModificationType.Added | ModificationType.Moved | ModificationType.Renamed);
            modification.OriginalPath = modification.CurrentPath;
            modification.OriginalName = modification.CurrentName;
        }
    }
}
