using JetBrains.Annotations;
using BelneVel.WorkOnline.Connections;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Modifications;
using BelneVel.WorkOnline.Synchronization.SyncActionParameters;
using BelneVel.WorkOnline.Synchronization.SyncActions;

namespace BelneVel.WorkOnline.Synchronization.PostSyncActions
{
    /// <summary>
    /// After a renamed file was synchronized it counts as synced under its new name: the renamed
    /// flag is removed, its original path and name become the current ones, and the
    /// controller's last synchronized checksum moves from the old path to the new.
    /// </summary>
    public class RenameFileReset : PostSyncActionBase
    {
        [CanBeNull]
        private readonly Krl2.Io.ISynchronizableKrlFileSystem syncKrlFileSystem;

        public RenameFileReset([CanBeNull] Krl2.Io.ISynchronizableKrlFileSystem syncKrlFileSystem)
        {
            this.syncKrlFileSystem = syncKrlFileSystem;
        }

        public override void Execute(ISyncActionParameters parameters, IConnectionTarget source, IConnectionTarget destination)
        {
            var modification = (parameters as FileModificationParameters)?.Modification;
            if (modification == null)
            {
                return;
            }

            var connection = source as IKrcConnectionTarget ?? destination as IKrcConnectionTarget;
            if (connection != null && this.syncKrlFileSystem != null)
            {
                this.syncKrlFileSystem.SetLastSyncChecksum(connection.GetIdentifier(), modification.OriginalPath, null);
                this.syncKrlFileSystem.SetLastSyncChecksum(connection.GetIdentifier(), modification.CurrentPath, modification.OriginalChecksum);
            }

            modification.Type = modification.Type.Remove(ModificationType.Renamed);
            modification.OriginalPath = modification.CurrentPath;
            modification.OriginalName = modification.CurrentName;
        }
    }
}
