/*
 * Turns one download sync item into its list of sync actions. The choice depends on the item's
 * modification (none, file or directory) and on whether the item exists on the target. All actions
 * share the modification tree; file actions also get the KRL file system, which is null when the
 * two-argument constructor is used. The modification hash is read only for items without a
 * modification, to find their parent directory's modification, and is disposed together with the
 * factory. Some actions get ExecuteOnDestination set to false, a flag the job preparation later
 * reads to build dependencies and choose active items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Synchronization.PostSyncActions;
using BelneVel.WorkOnline.Synchronization.PreSyncAction;
using BelneVel.WorkOnline.Synchronization.SyncActionParameters;
using BelneVel.WorkOnline.Synchronization.SyncActions;

namespace BelneVel.WorkOnline.Synchronization
{
    /// <summary>
    /// Factory for creating SyncActions for DownloadSyncItems
    /// </summary>
    internal class DownloadSyncActionFactory : ISyncActionFactory
    {
        /// <summary>
        /// This hash is disposed by Dispose(true), so callers must not use it after the factory is
        /// disposed.
        /// </summary>
        private readonly IModificationHash modifications;

        private readonly IModificationTree modificationTree;

        private readonly Krl2.Io.ISynchronizableKrlFileSystem syncKrlFileSystem;

        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadSyncActionFactory"/> class
        /// </summary>
        /// <param name="modificationTree">Tree containing the project to be synchronized</param>
        /// <param name="modifications">Hash containing all Modifications of the project</param>
        /// <param name="syncKrlFileSystem">KrlFileSystem which gives access to KRL internal information</param>
        public DownloadSyncActionFactory(IModificationTree modificationTree, IModificationHash modifications, Krl2.Io.ISynchronizableKrlFileSystem syncKrlFileSystem)
        {
            this.modificationTree = modificationTree;
            this.modifications = modifications;
            this.syncKrlFileSystem = syncKrlFileSystem;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadSyncActionFactory"/> class
        /// </summary>
        /// <param name="modificationTree">Tree containing the project to be synchronized</param>
        /// <param name="modifications">Hash containing all Modifications of the project</param>
        public DownloadSyncActionFactory(IModificationTree modificationTree, IModificationHash modifications)
            : this(modificationTree, modifications, null)
        {
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc/>
        public IEnumerable<ISyncAction> CreateSyncActions([JetBrains.Annotations.NotNull] SyncItem syncItem)
        {
            if (syncItem == null)
            {
                throw new ArgumentNullException("syncItem");
            }

            // Only DownloadSyncItem instances are accepted; any other SyncItem subtype raises
            // ArgumentException.
            DownloadSyncItem downloadSyncItem = syncItem as DownloadSyncItem;
            if (downloadSyncItem == null)
            {
                throw new ArgumentException("Factory can only create sync actions for DownloadSyncItems");
            }

            // Items built from a target path and checksum have no modification and take a separate
            // path that looks up the parent directory's modification.
            if (downloadSyncItem.Modification == null)
            {
                return this.CreateSyncActionsWithoutModification(syncItem, downloadSyncItem);
            }

            if (downloadSyncItem.Modification is FileModification)
            {
                return this.CreateFileSyncActions(downloadSyncItem);
            }

            if (downloadSyncItem.Modification is DirectoryModification)
            {
                return this.CreateDirectorySyncActions(downloadSyncItem);
            }

            // A modification that is neither a file nor a directory modification gets an empty
            // list. The job preparation then sees no action for the destination and leaves the
            // item active.
            return new List<ISyncAction>();
        }

        internal IEnumerable<ISyncAction> CreateDirectorySyncActions(DownloadSyncItem syncItem)
        {
            var modification = (DirectoryModification)syncItem.Modification;
            // When the directory exists on the target, a deleted modification gets an
            // AddDirectorySyncAction that runs on the destination; any other modification type
            // gets the same action with ExecuteOnDestination set to false.
            if (syncItem.ExistsOnTarget)
            {
                if (modification == null || modification.Type == ModificationType.Deleted)
                {
                    return new List<ISyncAction>
                            {
                                new AddDirectorySyncAction(new DownloadDirectoryParameters(modification), this.modificationTree)
                            };
                }
                
                return new List<ISyncAction>
                       {
                            new AddDirectorySyncAction(new DownloadDirectoryParameters(modification), this.modificationTree)
                            {
                                ExecuteOnDestination = false
                            }
                       };
            }

            // When the directory is not on the target, a delete action is created; if the
            // modification itself is deleted, the action does not run on the destination.
            var deleteAction =
                new DeleteDirectorySyncAction(new DownloadDirectoryParameters(modification), this.modificationTree);

            if (modification.Type == ModificationType.Deleted)
            {
                deleteAction.ExecuteOnDestination = false;
            }

            return new List<ISyncAction>
                   {
                        deleteAction
                   };
        }

        internal IEnumerable<ISyncAction> CreateFileSyncActions(DownloadSyncItem syncItem)
        {
            var modification = (FileModification)syncItem.Modification;
            if (syncItem.ExistsOnTarget)
            {
                // Files follow the same pattern as directories: an existing file whose
                // modification is deleted gets an add action that runs on the destination.
                if (modification == null || modification.Type == ModificationType.Deleted)
                {
                    return new List<ISyncAction>
                            {
                                new AddFileSyncAction(new DownloadFileParameters(modification), this.modificationTree, this.syncKrlFileSystem)
                            };
                }

                // An existing file with any other modification type gets a change action whose
                // AddChangeFileReset carries the tree and the KRL file system.
                return new List<ISyncAction>
                       {
                            // File already exists in target --> sync action should only change it
                            new ChangeFileSyncAction(new DownloadFileParameters(modification), new AddChangeFileReset(this.modificationTree, this.syncKrlFileSystem))
                       };
            }

            var action = new DeleteFileSyncAction(
                                            new DownloadFileParameters(modification), 
                                            this.modificationTree, 
                                            this.syncKrlFileSystem);

            // Example: a file missing on the target whose parent directory item is active and also
            // missing on the target gets its delete action with ExecuteOnDestination false, just
            // like a file whose own modification is deleted.
            if (modification.Type == ModificationType.Deleted || this.ParentIsDeleted(syncItem))
            {
                action.ExecuteOnDestination = false;
            }

            return new List<ISyncAction>
                   {
                        action
                   };
        }

        /// <summary>
        /// Dispose the instance
        /// </summary>
        /// <param name="disposing">true if it was a call of Dispose, false if it was finalization</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the first call with disposing set disposes the hash; later calls merely set the
            // flag again.
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.modifications.Dispose();
                }
            }

            this.disposed = true;
        }

        /// <summary>
        /// Create the SyncActions for a SyncItem without modification
        /// </summary>
        /// <param name="syncItem">SyncItem to get SyncAction for</param>
        /// <param name="downloadSyncItem">DownloadSyncItem with no modification</param>
        /// <returns>Created SyncAction</returns>
        private IEnumerable<ISyncAction> CreateSyncActionsWithoutModification(SyncItem syncItem, DownloadSyncItem downloadSyncItem)
        {
            if (syncItem.IsDirectory)
            {
                // The lookup uses the parent of the target path. Example: target path "A\B\C"
                // gives "A\B"; if the hash lacks it, a new DirectoryModification named "B" with
                // path "A\B" is built for the parameters.
                var path = Path.GetDirectoryName(downloadSyncItem.TargetPath);

                if (!this.modifications.Contains(path))
                {
                    var action = new AddDirectorySyncAction(
                                    new DownloadDirectoryParameters(
                                        downloadSyncItem.TargetPath, 
                                        new DirectoryModification(Path.GetFileName(path), path)), 
                                    this.modificationTree);

                    return new List<ISyncAction>
                    {
                        action
                    };
                }

                // If the hash has the parent path, its stored modification is cast to
                // DirectoryModification and used instead.
                var actionParameters = 
                    new AddDirectorySyncAction(
                        new DownloadDirectoryParameters(
                            downloadSyncItem.TargetPath, 
                            (DirectoryModification)this.modifications.Get(path)), 
                        this.modificationTree);

                return new List<ISyncAction>
                {
                    actionParameters
                };
            }

            // Files resolve their parent directory the same way; in both branches the add action
            // also gets an AddFilePreparation as PreSyncAction, and the target checksum is passed
            // on.
            var parentPath = Path.GetDirectoryName(downloadSyncItem.TargetPath);
            if (!this.modifications.Contains(parentPath))
            {
                var action = new AddFileSyncAction(
                                new DownloadFileParameters(
                                    downloadSyncItem.TargetPath, 
                                    downloadSyncItem.TargetChecksum, 
                                    new DirectoryModification(Path.GetFileName(parentPath), parentPath)), 
                                this.modificationTree,
                                this.syncKrlFileSystem)
                                {
                                    PreSyncAction = new AddFilePreparation(this.modificationTree)
                                };

                return new List<ISyncAction>
                {
                    action
                };
            }

            var syncAction = new AddFileSyncAction(
                                new DownloadFileParameters(
                                    downloadSyncItem.TargetPath, 
                                    downloadSyncItem.TargetChecksum, 
                                    (DirectoryModification)this.modifications.Get(parentPath)), 
                                this.modificationTree,
                                this.syncKrlFileSystem)
                                {
                                    PreSyncAction = new AddFilePreparation(this.modificationTree)
                                };

            return new List<ISyncAction>
            {
                syncAction
            };
        }

        /// <summary>
        /// Walks every ancestor up to the root. It reads IsActive as it stands when the actions are
        /// created; during ComputeSyncActions that is before SetDefaultActiveStateOfSyncItems runs,
        /// and DownloadSyncItem's constructors start items active.
        /// </summary>
        private bool ParentIsDeleted(DownloadSyncItem syncItem)
        {
            for (var item = syncItem.Parent; item != null; item = item.Parent)
            {
                if (item.IsActive && !item.ExistsOnTarget)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
