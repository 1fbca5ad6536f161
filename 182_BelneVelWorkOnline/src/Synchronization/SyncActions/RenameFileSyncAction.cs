/*
 * Renames a file on the destination by moving it from Parameters.DestinationPath to
 * Parameters.SourcePath, the same steps as MoveFileSyncAction under a different log tag. A missing
 * old file throws a SynchronizationException. The default post-sync action is a RenameFileReset
 * given an optional synchronizable file system, which is null for the one-argument constructor.
 */
using JetBrains.Annotations;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Synchronization.PostSyncActions;
using BelneVel.WorkOnline.Synchronization.SyncActionParameters;

namespace BelneVel.WorkOnline.Synchronization.SyncActions
{
    public class RenameFileSyncAction : FileSyncAction
    {

        public RenameFileSyncAction([NotNull] ISyncActionParameters parameters, IPostSyncAction postSyncAction)
            : base(parameters, postSyncAction)
        {
        }

        public RenameFileSyncAction([NotNull] ISyncActionParameters parameters, Krl2.Io.ISynchronizableKrlFileSystem syncKrlFileSystem)
            : this(parameters, new RenameFileReset(syncKrlFileSystem))
        {
        }

        public RenameFileSyncAction([NotNull] ISyncActionParameters parameters)
            : this(parameters, new RenameFileReset(null))
        {
        }

        protected override void TargetExecute(IConnectionTarget source, IConnectionTarget destination)
        {
            var oldPath = Parameters.DestinationPath;
            if (!destination.FileExists(oldPath))
            {
                throw new SynchronizationException("TargetFileNotFound",
                    string.Format(Properties.Resources.TargetFileNotFound, oldPath));
            }

            // As in the move actions, SourcePath names the new location on the destination, not a
            // path on the source.
            var newPath = Parameters.SourcePath;
            destination.MoveFile(oldPath, newPath);

            TraceLogger.Debug("RENAMED {0} => {1}", oldPath, newPath);
        }
    }
}
