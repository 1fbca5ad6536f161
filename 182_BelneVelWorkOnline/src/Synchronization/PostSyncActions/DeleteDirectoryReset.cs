/*
 * Runs after a directory deletion has been synchronized and removes that directory's modification
 * from the modification tree, so it is no longer shown as pending.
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
    /// After the deletion of a directory was synchronized its modification leaves the
    /// modification tree.
    /// </summary>
    public class DeleteDirectoryReset : PostSyncActionBase
    {
        private readonly IModificationTree modificationTree;

        public DeleteDirectoryReset(IModificationTree modificationTree)
        {
            this.modificationTree = modificationTree;
        }

        public override void Execute(ISyncActionParameters parameters, IConnectionTarget source, IConnectionTarget destination)
        {
            // Parameters of any other type, or without a modification, are ignored silently.
            var directoryParameters = parameters as DirectoryModificationParameters;
            if (directoryParameters?.Modification != null)
            {
                this.modificationTree.Remove(directoryParameters.Modification);
            }
        }
    }
}
