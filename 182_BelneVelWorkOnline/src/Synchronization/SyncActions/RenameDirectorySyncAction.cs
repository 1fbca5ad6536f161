/*
 * Renames a directory on the destination target. The directory at DestinationPath must exist and
 * SourcePath must be free on that same target, or a SynchronizationException with a
 * resource-formatted message is thrown. The directory is then moved from DestinationPath to
 * SourcePath.
 */
namespace BelneVel.WorkOnline.Synchronization.SyncActions
{
    using JetBrains.Annotations;
    using BelneVel.WorkOnline.Contracts;
    using BelneVel.WorkOnline.Properties;

    /// <summary>
    /// Defines the synchronization action to rename a directory.
    /// </summary>
    public class RenameDirectorySyncAction : DirectorySyncAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RenameDirectorySyncAction" /> class.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="postSyncAction">The postSyncAction action.</param>
        public RenameDirectorySyncAction(ISyncActionParameters parameters, [NotNull] IPostSyncAction postSyncAction)
            : base(parameters, postSyncAction)
        {
        }

        /// <inheritdoc />
        protected override void TargetExecute(IConnectionTarget source, IConnectionTarget destination)
        {
            var targetPath = this.Parameters.DestinationPath;
            if (!destination.DirectoryExists(targetPath))
            {
                throw new SynchronizationException(
                    "TargetDirectoryNotFound", string.Format(Resources.TargetDirectoryNotFound, targetPath));
            }

            var sourcePath = this.Parameters.SourcePath;
            // The check runs against the destination, not the source. This stops MoveDirectory
            // from running onto a path that is already taken.
            if (destination.DirectoryExists(sourcePath))
            {
                throw new SynchronizationException(
                    "DirectoryAlreadyExists", string.Format(Resources.DirectoryAlreadyExists, sourcePath));
            }

            // Both paths refer to the destination target. The source target parameter is not used
            // by this action.
            destination.MoveDirectory(targetPath, sourcePath);
            this.TraceLogger.Debug("RENAME {0} => {1}", targetPath, sourcePath);
        }
    }
}
