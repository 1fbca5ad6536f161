/*
 * Marks an added directory as synced once its synchronization is done. The Added flag is cleared
 * on its modification record, and its original path and name are set to the current ones. If no
 * other flag remains, the record's history is dropped from the modification tree. Parameters that
 * are not directory parameters, or that carry no modification, are ignored.
 */
using JetBrains.Annotations;
using BelneVel.WorkOnline.Connections;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Modifications;
using BelneVel.WorkOnline.Synchronization.SyncActionParameters;
using BelneVel.WorkOnline.Synchronization.SyncActions;

namespace BelneVel.WorkOnline.Synchronization.PostSyncActions
{
    /// <summary>
    /// After an added directory was synchronized it counts as synced: the added flag is removed
    /// and its original path and name become the current ones.
    /// </summary>
    public class AddDirectoryReset : PostSyncActionBase
    {
        private readonly IModificationTree modificationTree;

        public AddDirectoryReset(IModificationTree modificationTree)
        {
            this.modificationTree = modificationTree;
        }

        public override void Execute(ISyncActionParameters parameters, IConnectionTarget source, IConnectionTarget destination)
        {
            // The as cast gives null for file or other parameter types, so those return with
            // nothing changed.
            var modification = (parameters as DirectoryModificationParameters)?.Modification;
            if (modification == null)
            {
                return;
            }

            modification.Type = modification.Type.Remove(ModificationType.Added);
            modification.OriginalPath = modification.CurrentPath;
            modification.OriginalName = modification.CurrentName;
            // This holds only when Added was the sole flag. For example, Added|Changed leaves
            // Changed, so the history is kept. When no tree was given, nothing is deleted.
            if (modification.Type == ModificationType.None)
            {
                this.modificationTree?.DeleteHistory(modification);
            }
        }
    }
}
