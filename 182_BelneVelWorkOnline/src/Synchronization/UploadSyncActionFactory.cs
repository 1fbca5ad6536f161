/*
 * Turns one upload sync item into the sync actions that carry its change to the destination.
 * CreateSyncActions casts the item to UploadSyncItem and picks a private iterator by two things:
 * whether the modification is a FileModification, and the exact ModificationType value. Each
 * iterator then looks at the item's Conflict. It yields zero, one or two actions and sometimes
 * sets ExecuteOnDestination to false. The iterators are lazy, so their casts and checks run only
 * when the caller enumerates the result. The tree and file system given to the constructor are
 * handed unchanged to every action that takes them.
 */
namespace BelneVel.WorkOnline.Synchronization
{
    using System;
    using System.Collections.Generic;

    using JetBrains.Annotations;

    using BelneVel.Krl2.Io;
    using BelneVel.WorkOnline.Contracts;
    using BelneVel.WorkOnline.Modifications;
    using BelneVel.WorkOnline.Synchronization.PostSyncActions;
    using BelneVel.WorkOnline.Synchronization.SyncActionParameters;
    using BelneVel.WorkOnline.Synchronization.SyncActions;

    internal class UploadSyncActionFactory : ISyncActionFactory, IDisposable
    {
        /// <summary>
        /// Passed to most actions as they are built; the move and rename directory actions take a
        /// MoveDirectoryUploadReset instead.
        /// </summary>
        private readonly IModificationTree modificationTree;
        /// <summary>
        /// May be null when the one-argument constructor is used; it is then passed on as null to
        /// every file action.
        /// </summary>
        private readonly ISynchronizableKrlFileSystem syncKrlFileSystem;
        private bool disposed;

        /// <summary>
        /// Creates a new instance of the <see cref="UploadSyncActionFactory"/> class.
        /// </summary>
        /// <param name="modificationTree">Reference to the <see cref="ModificationTree"/>.</param>
        /// <param name="syncKrlFileSystem">The sync krl file system.</param>
        public UploadSyncActionFactory(IModificationTree modificationTree, ISynchronizableKrlFileSystem syncKrlFileSystem)
        {
            this.modificationTree = modificationTree;
            this.syncKrlFileSystem = syncKrlFileSystem;
        }

        /// <summary>
        /// Builds a factory without a file system, so file actions it creates receive null for it.
        /// </summary>
        public UploadSyncActionFactory(IModificationTree modificationTree)
            : this (modificationTree, null)
        {
        }

        /// <summary>
        /// Creates <see cref="ISyncAction"/>s for a given <see cref="SyncItem"/>.
        /// </summary>
        /// <param name="syncItem">The <see cref="SyncItem"/> to create the <see cref="ISyncAction"/> S for.</param>
        /// <returns>A new instance of a class that implements <see cref="ISyncAction"/>.</returns>
        /// <exception cref="System.ArgumentNullException">When a <see cref="SyncItem"/> is null.</exception>
        public IEnumerable<ISyncAction> CreateSyncActions([NotNull] SyncItem syncItem)
        {
            // Checked before the cast below, so a null item gives ArgumentNullException rather
            // than NullReferenceException.
            if (syncItem == null)
            {
                throw new ArgumentNullException("syncItem");
            }

            // A direct cast: a SyncItem of any other subtype throws InvalidCastException here.
            var uploadSyncItem = (UploadSyncItem)syncItem;
            // Anything that is not a FileModification goes to the directory branch, whose
            // iterators cast it to DirectoryModification when enumerated.
            if (uploadSyncItem.Modification is FileModification)
            {
                // The switch matches exact values, so flag combinations must be listed one by one;
                // for example, Added | Changed matches no case and falls through to the empty
                // list.
                switch (uploadSyncItem.Modification.Type)
                {
                    case ModificationType.Changed:
                        return this.CreateFileChangeActions(uploadSyncItem);
                    case ModificationType.Added:
                        return this.CreateFileAddActions(uploadSyncItem);
                    case ModificationType.Deleted:
                        return this.CreateFileDeleteActions(uploadSyncItem);
                    case ModificationType.Renamed:
                    // A rename that also changed content is handled in one place;
                    // CreateRenameActions adds the content upload when the Changed flag is set.
                    case ModificationType.Changed | ModificationType.Renamed:
                        return this.CreateRenameActions(uploadSyncItem);
                    case ModificationType.Moved:
                    // Example: Moved | Changed yields a move action followed by a
                    // ChangeFileSyncAction for the new content.
                    case ModificationType.Moved | ModificationType.Changed:
                        return this.CreateFileMoveChangeActions(uploadSyncItem);
                }
            }
            else
            {
                // The directory branch has no Changed case and no combined values, so those return
                // the empty list.
                switch (uploadSyncItem.Modification.Type)
                {
                    case ModificationType.Added:
                        return this.CreateDirectoryAddActions(uploadSyncItem);
                    case ModificationType.Deleted:
                        return this.CreateDirectoryDeleteActions(uploadSyncItem);
                    case ModificationType.Moved:
                        return this.CreateDirectoryMoveActions(uploadSyncItem);
                    case ModificationType.Renamed:
                        return this.CreateDirectoryRenameActions(uploadSyncItem);
                }
            }

            // An empty list rather than null, so callers can always enumerate the result.
            return new List<ISyncAction>();
        }

        /// <summary>
        /// Cleans up this <see cref="UploadSyncActionFactory"/>.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cleans up this <see cref="UploadSyncActionFactory"/>.
        /// </summary>
        /// <param name="disposing">True if finalization is by calling <see cref="Dispose()"/>
        ///     or otherwise false.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
            }

            this.disposed = true;
        }

        /// <summary>
        /// Walks up the Parent chain to the root and returns true at the first ancestor that is
        /// active and whose modification is Deleted. The delete iterators use this to skip the
        /// destination step for items under a directory that is itself being deleted.
        /// </summary>
        private static bool ParentWasDeleted(UploadSyncItem syncItem)
        {
            for (SyncItem parent = syncItem.Parent; parent != null; parent = parent.Parent)
            {
                if (parent.IsActive && parent.Modification.Type == ModificationType.Deleted)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// With no conflict, the directory is created on the destination only if ExistsOnTarget is
        /// false. With a TargetAlreadyExists conflict, the action never touches the destination.
        /// Any other conflict type yields no action.
        /// </summary>
        private IEnumerable<ISyncAction> CreateDirectoryAddActions(UploadSyncItem syncItem)
        {
            if (syncItem.Conflict == null || syncItem.Conflict.IsEmpty())
            {
                UploadDirectoryParameters parameters = new UploadDirectoryParameters((DirectoryModification)syncItem.Modification);
                yield return new AddDirectorySyncAction(parameters, this.modificationTree) { ExecuteOnDestination = !syncItem.ExistsOnTarget };
            }
            else if (syncItem.Conflict.Type == ConflictType.TargetAlreadyExists)
            {
                UploadDirectoryParameters parameters = new UploadDirectoryParameters((DirectoryModification)syncItem.Modification);
                yield return new AddDirectorySyncAction(parameters, this.modificationTree) { ExecuteOnDestination = false };
            }
        }

        /// <summary>
        /// With no conflict, the destination delete is skipped when an active ancestor is also
        /// being deleted. With a TargetDeleted conflict, the action never touches the destination.
        /// Other conflict types yield nothing.
        /// </summary>
        private IEnumerable<ISyncAction> CreateDirectoryDeleteActions(UploadSyncItem syncItem)
        {
            if (syncItem.Conflict == null || syncItem.Conflict.IsEmpty())
            {
                UploadDirectoryParameters parameters = new UploadDirectoryParameters((DirectoryModification)syncItem.Modification);
                yield return new DeleteDirectorySyncAction(parameters, this.modificationTree) { ExecuteOnDestination = !ParentWasDeleted(syncItem) };
            }
            else if (syncItem.Conflict.Type == ConflictType.TargetDeleted)
            {
                UploadDirectoryParameters parameters = new UploadDirectoryParameters((DirectoryModification)syncItem.Modification);
                yield return new DeleteDirectorySyncAction(parameters, this.modificationTree) { ExecuteOnDestination = false };
            }
        }

        /// <summary>
        /// This is the only directory iterator that treats a null or empty conflict the same as
        /// most conflict types: they all reach the plain move in the else branch.
        /// </summary>
        private IEnumerable<ISyncAction> CreateDirectoryMoveActions(UploadSyncItem syncItem)
        {
            if (syncItem.Conflict != null && syncItem.Conflict.Type == ConflictType.TargetDeleted)
            {
                // Both path selectors return CurrentPath, so the directory is added at its new
                // location instead of being moved from a place that no longer exists.
                var parameters = new GenericDirectoryModificationParameters(
                    (DirectoryModification)syncItem.Modification,
                    (DirectoryModification m) => m.CurrentPath,
                    (DirectoryModification m) => m.CurrentPath);
                yield return new AddDirectorySyncAction(parameters, new MoveDirectoryUploadReset());
            }
            else
            {
                var moveSyncAction = new MoveDirectorySyncAction(new UploadDirectoryParameters((DirectoryModification)syncItem.Modification), new MoveDirectoryUploadReset());
                // The move action is still yielded for this conflict, but with
                // ExecuteOnDestination set to false.
                if (syncItem.Conflict != null && syncItem.Conflict.Type == ConflictType.OriginalFileDeletedTargetFileExits)
                {
                    moveSyncAction.ExecuteOnDestination = false;
                }

                yield return moveSyncAction;
            }
        }

        /// <summary>
        /// With a non-empty conflict, the three checks use equality on Conflict.Type, so a conflict
        /// type equal to none of them yields no action at all.
        /// </summary>
        private IEnumerable<ISyncAction> CreateDirectoryRenameActions(UploadSyncItem uploadSyncItem)
        {
            if (uploadSyncItem.Conflict == null || uploadSyncItem.Conflict.IsEmpty())
            {
                var parameters = new UploadDirectoryParameters((DirectoryModification)uploadSyncItem.Modification);
                yield return new RenameDirectorySyncAction(parameters, new MoveDirectoryUploadReset());
            }
            else
            {
                if (uploadSyncItem.Conflict.Type == ConflictType.TargetDeleted)
                {
                    // As in the move case, both selectors use CurrentPath to re-create the renamed
                    // directory where it now is.
                    var parameters = new GenericDirectoryModificationParameters(
                        (DirectoryModification)uploadSyncItem.Modification,
                        (DirectoryModification m) => m.CurrentPath,
                        (DirectoryModification m) => m.CurrentPath);
                    yield return new AddDirectorySyncAction(parameters, new MoveDirectoryUploadReset());
                }

                if (uploadSyncItem.Conflict.Type == ConflictType.TargetAlreadyExists)
                {
                    var parameters = new UploadDirectoryParameters((DirectoryModification)uploadSyncItem.Modification);
                    yield return new RenameDirectorySyncAction(parameters, new MoveDirectoryUploadReset());
                }

                if (uploadSyncItem.Conflict.Type == ConflictType.OriginalFileDeletedTargetFileExits)
                {
                    var parameters = new UploadDirectoryParameters((DirectoryModification)uploadSyncItem.Modification);
                    yield return new RenameDirectorySyncAction(parameters, new MoveDirectoryUploadReset()) { ExecuteOnDestination = false };
                }
            }
        }

        /// <summary>
        /// Only a null conflict counts as "no conflict" here. An empty but non-null conflict
        /// reaches the final else and gets the same plain add.
        /// </summary>
        private IEnumerable<ISyncAction> CreateFileAddActions(UploadSyncItem syncItem)
        {
            if (syncItem.Conflict == null)
            {
                yield return new AddFileSyncAction(new UploadFileParameters((FileModification)syncItem.Modification), this.modificationTree, this.syncKrlFileSystem);
            }
            else if (syncItem.Conflict.Type == ConflictType.TargetAlreadyExists)
            {
                // overwrite existing file
                yield return new ChangeFileSyncAction(new UploadFileParameters((FileModification)syncItem.Modification), new AddChangeFileReset(this.modificationTree, this.syncKrlFileSystem));
            }
            else if (syncItem.Conflict.Type == ConflictType.TargetAlreadyExistsIdentical)
            {
                // file is already up to date, just add it to the sync folder
                yield return new AddFileSyncAction(new UploadFileParameters((FileModification)syncItem.Modification), this.modificationTree, this.syncKrlFileSystem) { ExecuteOnDestination = false };
            }
            else
            {
                yield return new AddFileSyncAction(new UploadFileParameters((FileModification)syncItem.Modification), this.modificationTree, this.syncKrlFileSystem);
            }
        }

        /// <summary>
        /// A TargetDeleted conflict turns the change into an AddFileSyncAction, so the file is
        /// created again. Conflict types not named here fall back to a plain change.
        /// </summary>
        private IEnumerable<ISyncAction> CreateFileChangeActions(UploadSyncItem syncItem)
        {
            var parameters = new UploadFileParameters((FileModification)syncItem.Modification);
            if (syncItem.Conflict == null)
            {
                yield return new ChangeFileSyncAction(parameters, this.modificationTree, this.syncKrlFileSystem);
            }
            else if (syncItem.Conflict.Type == ConflictType.TargetChangedButIdentical)
            {
                // file is already up to date, just add it to the sync folder
                yield return new ChangeFileSyncAction(parameters, this.modificationTree, this.syncKrlFileSystem) { ExecuteOnDestination = false };
            }
            else if (syncItem.Conflict.Type == ConflictType.TargetDeleted)
            {
                yield return new AddFileSyncAction(parameters, this.modificationTree, this.syncKrlFileSystem);
            }
            else
            {
                yield return new ChangeFileSyncAction(parameters, this.modificationTree, this.syncKrlFileSystem);
            }
        }

        /// <summary>
        /// The destination delete is skipped in two cases: an active ancestor is being deleted, or
        /// the conflict says the target is already deleted.
        /// </summary>
        private IEnumerable<ISyncAction> CreateFileDeleteActions(UploadSyncItem syncItem)
        {
            bool executeOnDestination = !ParentWasDeleted(syncItem);
            if (syncItem.Conflict != null && syncItem.Conflict.Type == ConflictType.TargetDeleted)
            {
                executeOnDestination = false;
            }

            yield return new DeleteFileSyncAction(new UploadFileParameters((FileModification)syncItem.Modification), this.modificationTree, this.syncKrlFileSystem) { ExecuteOnDestination = executeOnDestination };
        }

        /// <summary>
        /// Conflict.Type and Modification.Type are tested with Contains, so combined flags are
        /// matched. OriginalFileDeletedTargetFileExits is checked before TargetDeleted and wins if
        /// both are present.
        /// </summary>
        private IEnumerable<ISyncAction> CreateFileMoveChangeActions(UploadSyncItem syncItem)
        {
            SyncConflict conflict = syncItem.Conflict;
            var fileModification = (FileModification)syncItem.Modification;
            if (conflict != null && !conflict.IsEmpty())
            {
                bool fileAlreadyUpToDate = false;

                // Uses the same path selectors as the plain move below, but the action does not
                // run on the destination.
                if (conflict.Type.Contains(ConflictType.OriginalFileDeletedTargetFileExits))
                {
                    // In this case the file will be deleted by another synchronization action
                    // We don't want to rename a file, that will soon be deleted
                    var parameters = new GenericFileModificationParameters(fileModification, m => KnownMirrors.Combine(m.Parent.OriginalPath, m.CurrentName), m => m.OriginalPath);
                    yield return new MoveFileSyncAction(parameters, new MoveFileUploadReset(this.syncKrlFileSystem)) { ExecuteOnDestination = false };
                }
                else if (conflict.Type.Contains(ConflictType.TargetDeleted))
                {
                    // Set only here, because the file is added again from its current path. This
                    // makes the separate content upload below unneeded.
                    fileAlreadyUpToDate = true;
                    // restore file
                    var parameters = new GenericFileModificationParameters(fileModification, m => m.CurrentPath, m => m.CurrentPath);
                    yield return new AddFileSyncAction(parameters, new MoveFileUploadReset(this.syncKrlFileSystem));
                }
                else
                {
                    // The first selector passes the parent's original path and the file's current
                    // name to KnownMirrors.Combine; the second returns the file's original path.
                    var parameters = new GenericFileModificationParameters(fileModification, m => KnownMirrors.Combine(m.Parent.OriginalPath, m.CurrentName), m => m.OriginalPath);
                    yield return new MoveFileSyncAction(parameters, new MoveFileUploadReset(this.syncKrlFileSystem));
                }

                // A content upload is added only when the local file is marked Changed.
                // Otherwise the move alone is enough.
                if (!fileAlreadyUpToDate && syncItem.Modification.Type.Contains(ModificationType.Changed))
                {
                    var parameters = new UploadFileParameters((FileModification)syncItem.Modification);
                    yield return new ChangeFileSyncAction(parameters, this.modificationTree, this.syncKrlFileSystem);
                }
            }
            else
            {
                // Same move as in the conflict branch. A content upload follows only when the
                // Changed flag is set, so Moved yields one action and Moved | Changed yields two.
                var parameters = new GenericFileModificationParameters(fileModification, m => KnownMirrors.Combine(m.Parent.OriginalPath, m.CurrentName), m => m.OriginalPath);
                yield return new MoveFileSyncAction(parameters, new MoveFileUploadReset(this.syncKrlFileSystem));
                if (syncItem.Modification.Type.Contains(ModificationType.Changed))
                {
                    var uploadParameters = new UploadFileParameters((FileModification)syncItem.Modification);
                    yield return new ChangeFileSyncAction(uploadParameters, this.modificationTree, this.syncKrlFileSystem);
                }
            }
        }

        /// <summary>
        /// moveParameters is built before the conflict is checked, but the TargetDeleted branch
        /// does not use it.
        /// </summary>
        private IEnumerable<ISyncAction> CreateRenameActions(UploadSyncItem syncItem)
        {
            var conflict = syncItem.Conflict;
            var modification = (FileModification)syncItem.Modification;

            var moveParameters = new GenericFileModificationParameters(modification, m => KnownMirrors.Combine(m.Parent.OriginalPath, m.CurrentName), m => m.OriginalPath);
            if (conflict != null && !conflict.IsEmpty())
            {
                if (conflict.Type == ConflictType.TargetDeleted)
                {
                    // The renamed file is missing on the target, so it is added with
                    // UploadAddMovedFileParameters instead of being renamed.
                    yield return new AddFileSyncAction(new UploadAddMovedFileParameters(modification), this.modificationTree, this.syncKrlFileSystem);
                }
                else
                {
                    yield return new RenameFileSyncAction(moveParameters, this.syncKrlFileSystem);
                    // A content upload follows the rename either when the local modification has
                    // the Changed flag or when the conflict is exactly TargetChanged, even for a
                    // rename with no local content change.
                    if (syncItem.Modification.Type.Contains(ModificationType.Changed) || (conflict.Type == ConflictType.TargetChanged))
                    {
                        yield return new ChangeFileSyncAction(new UploadFileParameters(modification), this.modificationTree, this.syncKrlFileSystem);
                    }
                }
            }
            else
            {
                // No conflict: the file is renamed, and its content is uploaded only if the
                // modification also carries Changed.
                yield return new RenameFileSyncAction(moveParameters, this.syncKrlFileSystem);
                if (syncItem.Modification.Type.Contains(ModificationType.Changed))
                {
                    yield return new ChangeFileSyncAction(new UploadFileParameters((FileModification)syncItem.Modification), this.modificationTree, this.syncKrlFileSystem);
                }
            }
        }
    }
}
