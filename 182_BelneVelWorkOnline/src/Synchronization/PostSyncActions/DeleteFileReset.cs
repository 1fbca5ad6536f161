/*
 * Runs after a file deletion has been synchronized. It clears the last synchronized checksum that
 * the KRL file system keeps for the file on the controller connection, then removes the file's
 * modification from the modification tree. Both dependencies are injected, and the file system may
 * be null, in which case only the tree is updated.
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
    /// After a deletion was synchronized the file exists on neither side: its modification
    /// leaves the modification tree and the controller's last synchronized checksum is cleared.
    /// </summary>
    public class DeleteFileReset : PostSyncActionBase
    {
        private readonly IModificationTree modificationTree;

        [CanBeNull]
        private readonly Krl2.Io.ISynchronizableKrlFileSystem syncKrlFileSystem;

        public DeleteFileReset(IModificationTree modificationTree, [CanBeNull] Krl2.Io.ISynchronizableKrlFileSystem syncKrlFileSystem)
        {
            this.modificationTree = modificationTree;
            this.syncKrlFileSystem = syncKrlFileSystem;
        }

        public override void Execute(ISyncActionParameters parameters, IConnectionTarget source, IConnectionTarget destination)
        {
            var fileParameters = parameters as FileModificationParameters;
            // Other parameter types, or parameters without a modification, are ignored silently.
            if (fileParameters == null || fileParameters.Modification == null)
            {
                return;
            }

            var modification = fileParameters.Modification;
            // The controller side may be either end of the synchronization; when both ends are
            // controllers, the source is used.
            var connection = source as IKrcConnectionTarget ?? destination as IKrcConnectionTarget;
            if (connection != null && this.syncKrlFileSystem != null)
            {
                // The checksum is keyed by the connection's identifier and the modification's
                // original path; null clears it.
                this.syncKrlFileSystem.SetLastSyncChecksum(connection.GetIdentifier(), modification.OriginalPath, null);
            }

            // The tree is updated whether or not a checksum was cleared.
            this.modificationTree.Remove(modification);
        }
    }
}
