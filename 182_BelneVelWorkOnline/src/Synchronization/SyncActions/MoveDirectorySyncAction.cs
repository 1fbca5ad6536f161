/*
 * Moves a directory within the destination from Parameters.DestinationPath to
 * Parameters.SourcePath, without touching the source target. With UploadDirectoryParameters, that
 * moves it from the modification's OriginalPath to its CurrentPath. The old directory must exist
 * and the new one must not, or a SynchronizationException is thrown. No default post-sync action
 * is supplied.
 */
using JetBrains.Annotations;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Synchronization.PostSyncActions;
using BelneVel.WorkOnline.Synchronization.SyncActionParameters;

namespace BelneVel.WorkOnline.Synchronization.SyncActions
{
    public class MoveDirectorySyncAction : DirectorySyncAction
    {

        public MoveDirectorySyncAction([NotNull] ISyncActionParameters parameters, [NotNull] IPostSyncAction postSyncAction)
            : base(parameters, postSyncAction)
        {
        }

        protected override void TargetExecute(IConnectionTarget source, IConnectionTarget destination)
        {
            // DestinationPath serves as the old location here, not as a write target.
            var oldPath = Parameters.DestinationPath;
            if (!destination.DirectoryExists(oldPath))
            {
                throw new SynchronizationException("TargetDirectoryNotFound", string.Format(Properties.Resources.TargetDirectoryNotFound, oldPath));
            }

            var newPath = Parameters.SourcePath;
            if (destination.DirectoryExists(newPath))
            {
                throw new SynchronizationException("DirectoryAlreadyExists", string.Format(Properties.Resources.DirectoryAlreadyExists, newPath));
            }

            destination.MoveDirectory(oldPath, newPath);
            TraceLogger.Debug("MOVED {0} => {1}", oldPath, newPath);
        }
    }
}
