/*
 * Creates a directory on the destination at Parameters.DestinationPath, after checking that the
 * source directory exists and the destination one does not. A failed check throws a
 * SynchronizationException with a key and a resource message, so SyncAction.Execute rolls back its
 * pre-sync action and skips the post-sync action.
 */
using JetBrains.Annotations;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Synchronization.PostSyncActions;
using BelneVel.WorkOnline.Synchronization.SyncActionParameters;

namespace BelneVel.WorkOnline.Synchronization.SyncActions
{
    public class AddDirectorySyncAction : DirectorySyncAction
    {

        public AddDirectorySyncAction([NotNull] ISyncActionParameters parameters, [NotNull] IPostSyncAction postSyncAction)
            : base(parameters, postSyncAction)
        {
        }

        /// <summary>
        /// Uses an AddDirectoryReset on the given tree as the post-sync action.
        /// </summary>
        public AddDirectorySyncAction([NotNull] ISyncActionParameters parameters, [NotNull] IModificationTree modificationTree)
            : this(parameters, new AddDirectoryReset(modificationTree))
        {
        }

        protected override void TargetExecute(IConnectionTarget source, IConnectionTarget destination)
        {
            var sourcePath = Parameters.SourcePath;
            if (!source.DirectoryExists(sourcePath))
            {
                throw new SynchronizationException("SourceDirectoryNotFound", string.Format(Properties.Resources.SourceDirectoryNotFound, sourcePath));
            }

            var destinationPath = Parameters.DestinationPath;
            if (destination.DirectoryExists(destinationPath))
            {
                throw new SynchronizationException("DirectoryAlreadyExists", string.Format(Properties.Resources.DirectoryAlreadyExists, destinationPath));
            }

            destination.CreateDirectory(destinationPath);
        }
    }
}
