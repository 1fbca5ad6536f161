/*
 * Overwrites an existing destination file with the content of the source file. Both paths must
 * already exist, unlike AddFileSyncAction; a missing one throws a SynchronizationException. The
 * default post-sync action is AddChangeFileReset, with or without a synchronizable file system.
 */
using JetBrains.Annotations;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Synchronization.PostSyncActions;
using BelneVel.WorkOnline.Synchronization.SyncActionParameters;

namespace BelneVel.WorkOnline.Synchronization.SyncActions
{
    public class ChangeFileSyncAction : FileSyncAction
    {

        public ChangeFileSyncAction([NotNull] ISyncActionParameters parameters, IPostSyncAction postSyncAction)
            : base(parameters, postSyncAction)
        {
        }

        public ChangeFileSyncAction([NotNull] ISyncActionParameters parameters, IModificationTree modificationTree, Krl2.Io.ISynchronizableKrlFileSystem syncKrlFileSystem)
            : this(parameters, new AddChangeFileReset(modificationTree, syncKrlFileSystem))
        {
        }

        public ChangeFileSyncAction([NotNull] ISyncActionParameters parameters, [NotNull] IModificationTree modificationTree)
            : this(parameters, new AddChangeFileReset(modificationTree, null))
        {
        }

        protected override void TargetExecute(IConnectionTarget source, IConnectionTarget destination)
        {
            // SourcePath and DestinationPath are read again at each use; with the generic
            // parameter classes, each read calls the delegate again.
            if (!source.FileExists(Parameters.SourcePath))
            {
                throw new SynchronizationException("SourceFileNotFound", string.Format(Properties.Resources.SourceFileNotFound, Parameters.SourcePath));
            }

            if (!destination.FileExists(Parameters.DestinationPath))
            {
                throw new SynchronizationException("TargetFileNotFound", string.Format(Properties.Resources.TargetFileNotFound, Parameters.DestinationPath));
            }

            // The stream is disposed whether or not Write succeeds.
            using (var readStream = source.OpenRead(Parameters.SourcePath))
            {
                destination.Write(Parameters.DestinationPath, readStream);
            }

            TraceLogger.Debug("CHANGED {0}", Parameters.DestinationPath);
        }
    }
}
