/*
 * Supplies path rules for uploading moved files and a post-sync step for downloads. The two
 * parameter classes override the paths that UploadFileParameters derives from a FileModification.
 * RenameChangeFileReset runs after a download has been written and folds the modification's
 * current state into its original state, so the item no longer shows as changed or renamed.
 */
using JetBrains.Annotations;
using BelneVel.WorkOnline.Connections;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Modifications;
using BelneVel.WorkOnline.Synchronization.SyncActionParameters;
using BelneVel.WorkOnline.Synchronization.SyncActions;
using System;

namespace BelneVel.WorkOnline.Synchronization.PostSyncActions
{
    /// <summary>
    /// Upload parameters whose source and destination are both the modification's CurrentPath.
    /// </summary>
    public class UploadAddMovedFileParameters : UploadFileParameters
    {
        public UploadAddMovedFileParameters(FileModification modification)
            : base(modification)
        {
        }

        public override string DestinationPath
        {
            get { return this.Modification.CurrentPath; }
        }

        public override string SourcePath
        {
            get { return this.Modification.CurrentPath; }
        }
    }

    public class UploadFileMoveParameters : UploadFileParameters
    {
        public UploadFileMoveParameters(FileModification modification)
            : base(modification)
        {
        }

        /// <summary>
        /// Built from the parent's OriginalPath and the file's CurrentName; DestinationPath stays
        /// the inherited OriginalPath.
        /// </summary>
        public override string SourcePath
        {
            get { return KnownMirrors.Combine(this.Modification.Parent.OriginalPath, this.Modification.CurrentName); }
        }
    }

    /// <summary>
    /// Acts only on DownloadFileParameters; any other parameter type passes through untouched.
    /// </summary>
    public class RenameChangeFileReset : PostSyncActionBase
    {
        [CanBeNull]
        private readonly Krl2.Io.ISynchronizableKrlFileSystem syncKrlFileSystem;

        public RenameChangeFileReset([CanBeNull]Krl2.Io.ISynchronizableKrlFileSystem syncKrlFileSystem)
        {
            this.syncKrlFileSystem = syncKrlFileSystem;
        }

        public override void Execute(ISyncActionParameters parameters, IConnectionTarget source, IConnectionTarget destination)
        {
            var downloadParameters = parameters as DownloadFileParameters;
            if (downloadParameters != null)
            {
                var modification = downloadParameters.Modification;
                // Captured before OriginalPath is overwritten below. For a download with a
                // modification, SourcePath returns Modification.OriginalPath, so reading it after
                // that assignment would give the current path instead.
                var sourcePath = parameters.SourcePath;

                // The checksums are stored against whichever side is an IKrcConnectionTarget,
                // source first: the old path's entry is set to null and the new path gets
                // CurrentChecksum.
                var connection = source as IKrcConnectionTarget ?? destination as IKrcConnectionTarget;
                if (connection != null && this.syncKrlFileSystem != null)
                {
                    this.syncKrlFileSystem?.SetLastSyncChecksum(connection.GetIdentifier(), modification.OriginalPath, null);

                    this.syncKrlFileSystem?.SetLastSyncChecksum(connection.GetIdentifier(), modification.CurrentPath, modification.CurrentChecksum);
                }

                modification.Type = modification.Type
                    .Remove(ModificationType.Changed | ModificationType.Renamed);

                modification.OriginalPath = modification.CurrentPath;
                modification.OriginalName = modification.CurrentName;

                // The checksum is read back from the source, and both checksums are set to it so
                // the file compares as unchanged.
                modification.CurrentChecksum = source.GetFileChecksum(sourcePath);
                modification.OriginalChecksum = modification.CurrentChecksum;
            }
        }
    }
}
