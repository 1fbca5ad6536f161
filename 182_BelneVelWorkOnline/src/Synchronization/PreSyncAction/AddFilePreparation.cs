/*
 * Prepares the download of a file that has no modification yet by putting a FileModification for
 * it into the parent directory before the copy runs, and can undo that if the sync fails. Execute
 * either reuses a child of the parent with the same OriginalPath, after saving its name, path and
 * type, or adds a new child. Rollback asks the tree to remove the created object and restores any
 * saved values. The two fields carry state from Execute to Rollback, so each instance serves one
 * execution.
 */
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Synchronization.SyncActions;
using BelneVel.WorkOnline.Synchronization.SyncActionParameters;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BelneVel.WorkOnline.Synchronization.PreSyncAction
{
    internal class AddFilePreparation : IPreSyncAction
    {
        private readonly IModificationTree modificationTree;

        private FileModification createdModification;

        private HistoryModification modificationSnapshot;

        public AddFilePreparation(IModificationTree modificationTree)
        {
            this.modificationTree = modificationTree;
        }
        public void Execute(ISyncActionParameters parameters, IConnectionTarget source, IConnectionTarget destination)
        {
            var param = parameters as DownloadFileParameters;
            // Only downloads whose Modification is still null are prepared; in that case
            // SourcePath is the raw source path and Checksum holds the expected checksum.
            if (param == null || param.Modification != null)
            {
                return;
            }

            var fileName = Path.GetFileName(param.SourcePath);
            this.createdModification = new FileModification(fileName, param.Checksum, param.SourcePath);
            var existingModification = param.ParentDirectory.Children.FirstOrDefault(u => u.OriginalPath == this.createdModification.OriginalPath);
            if (existingModification != null)
            {
                // The snapshot is taken before the three fields are overwritten, so Rollback can
                // put them back.
                this.modificationSnapshot = SnapshotModification(existingModification);
                existingModification.Type = this.createdModification.Type;
                existingModification.OriginalPath = this.createdModification.OriginalPath;
                existingModification.CurrentName = this.createdModification.CurrentName;
            }
            else
            {
                param.ParentDirectory.AddChild(this.createdModification);
            }

            // If the matching child is not a FileModification, the newly built object is assigned
            // instead.
            param.Modification = existingModification as FileModification ?? this.createdModification;
        }

        public void Rollback()
        {
            if (this.createdModification != null)
            {
                this.modificationTree.Remove(this.createdModification);
            }

            if (this.modificationSnapshot != null)
            {
                var existingModification = this.modificationSnapshot.CurrentModification;
                existingModification.Type = this.modificationSnapshot.OldType;
                existingModification.OriginalPath = this.modificationSnapshot.OldPath;
                existingModification.CurrentName = this.modificationSnapshot.OldName;
            }
        }

        /// <summary>
        /// Returns null for a null modification; otherwise records the object together with its
        /// current name, original path and type.
        /// </summary>
        private static HistoryModification SnapshotModification(Modification modification)
        {
            if (modification == null)
            {
                return null;
            }

            return new HistoryModification
            {
                CurrentModification = modification,
                OldName = modification.CurrentName,
                OldPath = modification.OriginalPath,
                OldType = modification.Type
            };
        }
    }
}
