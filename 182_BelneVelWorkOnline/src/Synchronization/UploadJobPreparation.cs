/*
 * Prepares an upload sync job in three steps that must run in order. ComputeSyncItems checks the
 * destination and builds the items from the factory. ComputeConflicts attaches conflicts from the
 * conflict logic to each item, and ComputeSyncActions builds each item's actions. SyncItems throws
 * until ComputeSyncItems has run, so calling either later step first fails. An already-exists
 * conflict is cleared when an item it depends on starts from the path the item targets.
 */
namespace BelneVel.WorkOnline.Synchronization
{
    using System.Collections.Generic;
    using System.Linq;
    using Contracts;
    using FileOperationsUtil;

    /// <summary>
    /// Responsible for the creation of the sync items, conflicts and actions for upload sync process.
    /// </summary>
    public class UploadJobPreparation : IJobPreparation
    {
        private readonly IConflictLogic conflictLogic;
        private readonly IConnectionTarget destination;
        private readonly ICollection<Modification> selectedModifications;
        private readonly ICollection<Modification> allModifications;
        private readonly ISyncItemFactory syncItemFactory;
        private readonly ISyncActionFactory syncActionFactory;
        /// <summary>
        /// Null until ComputeSyncItems runs; SyncItems uses that to detect the wrong call order.
        /// </summary>
        private IList<UploadSyncItem> syncItems;

        public UploadJobPreparation(IConnectionTarget destination, IConflictLogic conflictLogic, ISyncItemFactory syncItemFactory, ISyncActionFactory syncActionFactory, ICollection<Modification> selectedModifications, ICollection<Modification> allModifications)
        {
            this.destination = destination;
            this.conflictLogic = conflictLogic;
            this.syncItemFactory = syncItemFactory;
            this.syncActionFactory = syncActionFactory;
            this.selectedModifications = selectedModifications;
            this.allModifications = allModifications;
        }

        /// <summary>
        /// Returns all synchronization items.
        /// </summary>
        public IList<SyncItem> SyncItems
        {
            get
            {
                if (syncItems == null)
                {
                    throw new System.InvalidOperationException("Preparation not executed yet");
                }

                // Returns a new list on each call, so adding to or removing from it does not
                // change the prepared items.
                return syncItems.Cast<SyncItem>().ToList();
            }
        }

        /// <summary>
        /// Computes the synchronization items.
        /// </summary>
        public void ComputeSyncItems(ISyncJobProgress progress)
        {
            this.destination.CheckAvailability();
            progress.ProgressChanged(-1, Properties.Resources.ComputingDifferences);
            // The factory receives all modifications as well as the selected ones.
            this.syncItems = this.syncItemFactory.CreateUploadSyncItems(this.allModifications, this.selectedModifications);

            foreach (var item in this.syncItems)
            {
                progress.ItemCreated(item);
            }
        }

        /// <summary>
        /// Computes the conflicts for the synchronization items.
        /// </summary>
        public void ComputeConflicts(ISyncJobProgress progress)
        {
            var itemNr = 0;

            foreach (UploadSyncItem item in this.SyncItems.OfType<UploadSyncItem>())
            {
                itemNr++;
                // Asks the destination directly rather than the conflict logic's cached snapshot.
                item.ExistsOnTarget = this.ExistsOnTarget(item);
                if (item.HasError)
                {
                    // An item already in error gets no conflict.
                    item.Conflict = null;
                }
                else
                {
                    var conflict = this.conflictLogic.ComputeConflict(item.Modification);
                    // Skipping the shared Empty instance matters because
                    // CheckConflictIsResolvedByDependency changes conflict.Type in place.
                    if (conflict != SyncConflict.Empty)
                    {
                        this.CheckConflictIsResolvedByDependency(item, conflict);
                
                        // The dependency check may have cleared every flag and left Type None;
                        // such a conflict is then not recorded.
                        if (conflict != null && !conflict.IsEmpty())
                        {
                            item.Conflict = conflict;
                            if (!conflict.IsSolvable)
                            {
                                item.ErrorDescription = Properties.Resources.ConflictNoSolvable;
                            }

                            progress.ConflictDetected(item);
                        }
                    }
                }

                // Reports the count of items processed so far, starting at 1.
                progress.ProgressChanged(itemNr, Properties.Resources.ComputingConflicts);
            }
        }

        /// <summary>
        /// Computes the synchronization actions for the synchronization items.
        /// </summary>
        public void ComputeSyncActions(ISyncJobProgress progress)
        {
            foreach (var item in this.SyncItems)
            {
                // ToList fixes the actions at this point, so later enumeration does not call the
                // factory again.
                item.SynchronizationActions = this.syncActionFactory.CreateSyncActions(item).ToList();
            }
        }

        private bool ExistsOnTarget(UploadSyncItem syncItem)
        {
            if (syncItem.IsDirectory)
            {
                return this.destination.DirectoryExists(syncItem.Modification.OriginalPath);
            }

            return this.destination.FileExists(syncItem.Modification.OriginalPath);
        }

        private void CheckConflictIsResolvedByDependency(UploadSyncItem syncItem, SyncConflict conflict)
        {
            if (conflict == null)
            {
                return;
            }

            // Only conflicts carrying TargetAlreadyExists or TargetAlreadyExistsIdentical can be
            // resolved this way; others are left as they are.
            if (conflict.Type.ContainsNot(ConflictType.TargetAlreadyExists) && conflict.Type.ContainsNot(ConflictType.TargetAlreadyExistsIdentical))
            {
                return;
            }

            foreach (var dependency in this.AllDependsOn(syncItem))
            {
                // If a transitive dependency's OriginalPath equals this item's CurrentPath per
                // FileOperation.AreEqual, both already-exists flags are cleared. For example, an
                // item moving to b.src that depends on an item moving away from b.src loses its
                // TargetAlreadyExists.
                if (FileOperation.AreEqual(syncItem.Modification.CurrentPath, dependency.Modification.OriginalPath))
                {
                    conflict.Type = conflict.Type.Remove(ConflictType.TargetAlreadyExists).Remove(ConflictType.TargetAlreadyExistsIdentical);
                    return;
                }
            }
        }

        /// <summary>
        /// Walks depth-first, yielding each direct dependency followed by its own dependencies. An
        /// item reachable along two paths is yielded twice, and the walk ends only if DependsOn has
        /// no cycles.
        /// </summary>
        private IEnumerable<SyncItem> AllDependsOn(SyncItem syncItem)
        {
            foreach (var item in syncItem.DependsOn)
            {
                yield return item;
                foreach (var child in this.AllDependsOn(item))
                {
                    yield return child;
                }
            }
        }
    }
}
