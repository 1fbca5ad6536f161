using JetBrains.Annotations;
using BelneVel.WorkOnline.Connections;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Modifications;
using BelneVel.WorkOnline.Synchronization.SyncActionParameters;
using BelneVel.WorkOnline.Synchronization.SyncActions;

namespace BelneVel.WorkOnline.Synchronization.PostSyncActions
{
    /// <summary>
    /// After an added or changed file was synchronized (either direction), the file counts as
    /// synced: the added and changed flags are removed and both checksums become the one of the
    /// synchronized source; the controller's last synchronized checksum is recorded.
    /// </summary>
    public class AddChangeFileReset : PostSyncActionBase
    {
        private readonly IModificationTree modificationTree;

        [CanBeNull]
        private readonly Krl2.Io.ISynchronizableKrlFileSystem syncKrlFileSystem;

        public AddChangeFileReset(IModificationTree modificationTree, [CanBeNull] Krl2.Io.ISynchronizableKrlFileSystem syncKrlFileSystem)
        {
            this.modificationTree = modificationTree;
            this.syncKrlFileSystem = syncKrlFileSystem;
        }

        public override void Execute(ISyncActionParameters parameters, IConnectionTarget source, IConnectionTarget destination)
        {
            var fileParameters = parameters as FileModificationParameters;
            if (fileParameters == null || fileParameters.Modification == null)
            {
                return;
            }

            var modification = fileParameters.Modification;
            var checksum = source.GetFileChecksum(parameters.SourcePath);

            var connection = source as IKrcConnectionTarget ?? destination as IKrcConnectionTarget;
            if (connection != null && this.syncKrlFileSystem != null)
            {
                this.syncKrlFileSystem.SetLastSyncChecksum(connection.GetIdentifier(), modification.CurrentPath, checksum);
            }

            modification.Type = modification.Type.Remove(ModificationType.Added | ModificationType.Changed);
            modification.CurrentChecksum = checksum;
            modification.OriginalChecksum = checksum;

            // The history of a file that is in sync again is no longer needed.
            if (modification.Type == ModificationType.None)
            {
                this.modificationTree?.DeleteHistory(modification);
            }
        }
    }
}
