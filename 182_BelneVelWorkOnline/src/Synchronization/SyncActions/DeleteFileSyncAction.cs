/*
 * Deletes a file on the destination; the source target is not used. A missing destination file
 * throws a SynchronizationException before anything is deleted. The default post-sync action is a
 * DeleteFileReset built from the tree and an optional synchronizable file system, which is null
 * for the two-argument constructor.
 */
using JetBrains.Annotations;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Synchronization.PostSyncActions;
using BelneVel.WorkOnline.Synchronization.SyncActionParameters;

namespace BelneVel.WorkOnline.Synchronization.SyncActions
{
    public class DeleteFileSyncAction : FileSyncAction
    {

        public DeleteFileSyncAction([NotNull] ISyncActionParameters parameters, [NotNull] IModificationTree modificationTree,
            [CanBeNull]  Krl2.Io.ISynchronizableKrlFileSystem syncKrlFileSystem)
            : this(parameters, new DeleteFileReset(modificationTree, syncKrlFileSystem))
        {
        }

        public DeleteFileSyncAction([NotNull] ISyncActionParameters parameters, [NotNull] IModificationTree modificationTree)
            : this(parameters, new DeleteFileReset(modificationTree, null))
        {
        }

        public DeleteFileSyncAction([NotNull] ISyncActionParameters parameters, IPostSyncAction postSyncAction)
            : base(parameters, postSyncAction)
        {
        }

        protected override void TargetExecute(IConnectionTarget source, IConnectionTarget destination)
        {
            // Checking first gives a missing file the TargetFileNotFound key and message.
            if (!destination.FileExists(Parameters.DestinationPath))
            {
                throw new SynchronizationException("TargetFileNotFound", string.Format(Properties.Resources.TargetFileNotFound, Parameters.DestinationPath));
            }

            destination.DeleteFile(Parameters.DestinationPath);
            // Logged only after DeleteFile returns.
            TraceLogger.Debug("DELETED {0}", Parameters.DestinationPath);
        }
    }
}
