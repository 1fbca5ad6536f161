/*
 * Deletes a directory on the destination and throws a SynchronizationException when it is not
 * there; the source is not consulted. SyncAction.HasParentSyncItemWithDeletedSyncAction looks for
 * this type among a parent item's actions, so child items can tell that their parent is being
 * deleted.
 */
using JetBrains.Annotations;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Synchronization.PostSyncActions;
using BelneVel.WorkOnline.Synchronization.SyncActionParameters;

namespace BelneVel.WorkOnline.Synchronization.SyncActions
{
    public class DeleteDirectorySyncAction : DirectorySyncAction
    {

        public DeleteDirectorySyncAction([NotNull] ISyncActionParameters parameters, [NotNull] IPostSyncAction postSyncAction)
            : base(parameters, postSyncAction)
        {
        }

        /// <summary>
        /// Defaults the post-sync action to a DeleteDirectoryReset on the given tree.
        /// </summary>
        public DeleteDirectorySyncAction([NotNull] ISyncActionParameters parameters, [NotNull] IModificationTree modificationTree)
            : this(parameters, new DeleteDirectoryReset(modificationTree))
        {
        }

        protected override void TargetExecute(IConnectionTarget source, IConnectionTarget destination)
        {
            if (!destination.DirectoryExists(Parameters.DestinationPath))
            {
                throw new SynchronizationException("TargetDirectoryNotFound", string.Format(Properties.Resources.TargetDirectoryNotFound, Parameters.DestinationPath));
            }

            destination.DeleteDirectory(Parameters.DestinationPath, true);
            TraceLogger.Debug("DELETED {0}", Parameters.DestinationPath);
        }
    }
}
