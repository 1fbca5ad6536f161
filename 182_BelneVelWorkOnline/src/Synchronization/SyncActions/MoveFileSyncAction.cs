/*
 * Moves a file within the destination from Parameters.DestinationPath to Parameters.SourcePath,
 * throwing a SynchronizationException when the old file is missing. Only the old path is checked
 * before MoveFile runs, and the caller must supply the post-sync action.
 */
using JetBrains.Annotations;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Synchronization.PostSyncActions;
using BelneVel.WorkOnline.Synchronization.SyncActionParameters;

namespace BelneVel.WorkOnline.Synchronization.SyncActions
{
    public class MoveFileSyncAction : FileSyncAction
    {

        public MoveFileSyncAction([NotNull] ISyncActionParameters parameters, IPostSyncAction postSyncAction)
            : base(parameters, postSyncAction)
        {
        }

        protected override void TargetExecute(IConnectionTarget source, IConnectionTarget destination)
        {
            var oldpath = Parameters.DestinationPath;
            if (!destination.FileExists(oldpath))
            {
                throw new SynchronizationException("TargetFileNotFound", string.Format(Properties.Resources.TargetFileNotFound, oldpath));
            }

            // With UploadFileMoveParameters, the new path is the parent's OriginalPath joined with
            // the file's CurrentName.
            var newPath = Parameters.SourcePath;
            destination.MoveFile(oldpath, newPath);
            TraceLogger.Debug("MOVED {0} => {1}", oldpath, newPath);
        }
    }
}
