/*
 * Copies a file that does not yet exist on the destination. The source path must exist and the
 * destination path must not; then the source's read stream is written to the destination path. By
 * default the post-sync action is an AddChangeFileReset built from the tree and an optional
 * synchronizable file system.
 */
using JetBrains.Annotations;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Synchronization.PostSyncActions;
using BelneVel.WorkOnline.Synchronization.SyncActionParameters;
using BelneVel.Krl2.Io;

namespace BelneVel.WorkOnline.Synchronization.SyncActions
{
    public class AddFileSyncAction : FileSyncAction
    {
        private readonly ISynchronizableKrlFileSystem syncKrlFileSystem;

        public AddFileSyncAction([NotNull] ISyncActionParameters parameters, [NotNull] IPostSyncAction postSyncAction) : base(parameters, postSyncAction)
        {
        }

        /// <summary>
        /// Only this constructor stores syncKrlFileSystem in the field; the others leave it null.
        /// </summary>
        public AddFileSyncAction([NotNull] ISyncActionParameters parameters, IModificationTree modificationTree, [CanBeNull] ISynchronizableKrlFileSystem syncKrlFileSystem)
            : this(parameters, new AddChangeFileReset(modificationTree, syncKrlFileSystem))
        {
            this.syncKrlFileSystem = syncKrlFileSystem;
        }

        public AddFileSyncAction([NotNull] ISyncActionParameters parameters, [NotNull] IModificationTree modificationTree)
            : this(parameters, new AddChangeFileReset(modificationTree, null))
        {
        }

        protected override void TargetExecute(IConnectionTarget source, IConnectionTarget destination)
        {
            var sourcePath = Parameters.SourcePath;
            if (!source.FileExists(sourcePath))
            {
                throw new SynchronizationException("SourceFileNotFound", string.Format(Properties.Resources.SourceFileNotFound, sourcePath));
            }

            // An existing destination file stops the copy before anything is opened or written.
            var destinationPath = Parameters.DestinationPath;
            if (destination.FileExists(destinationPath))
            {
                throw new SynchronizationException("TargetFileAlreadyExists", string.Format(Properties.Resources.TargetFileAlreadyExists, destinationPath));
            }

            // The using block disposes the read stream even when Write throws.
            using (var readStream = source.OpenRead(sourcePath))
            {
                destination.Write(destinationPath, readStream);
            }

            // Logged only after a successful write.
            TraceLogger.Debug("ADDED {0}", destinationPath);
        }
    }
}
