/*
 * Prepares a download job in steps that must run in order. ComputeSyncItems checks that the source
 * is reachable, builds target information for the job's modifications through OnlineInfoBuilder
 * with the current Filters, and asks the item factory for download items. ComputeConflicts does
 * nothing. ComputeSyncActions attaches actions from the action factory to each item, links items
 * by dependency and then decides which items stay active. The static helpers work on plain
 * SyncItem lists, so they can run on any list that already has actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.FileOperationsUtil;
using BelneVel.WorkOnline.Properties;
using BelneVel.WorkOnline.Synchronization.SyncActions;

namespace BelneVel.WorkOnline.Synchronization
{
    /// <summary>
    /// Implementation of IJobPreparation for a downloadJob
    /// </summary>
    public class DownloadJobPreparation : IJobPreparation
    {
        private readonly ICollection<Modification> jobModifications;

        private readonly IConnectionTarget source;

        private readonly ISyncActionFactory syncActionFactory;

        private readonly ISyncItemFactory syncItemFactory;

        /// <summary>
        /// Stays null until ComputeSyncItems has run; the SyncItems getter relies on this to refuse
        /// reads before preparation.
        /// </summary>
        private IList<DownloadSyncItem> syncItems;

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadJobPreparation"/> class.
        /// </summary>
        /// <param name="source">Connection target </param>
        /// <param name="syncItemFactory">SyncItemFactory which shall be used</param>
        /// <param name="syncActionFactory">SyncActionFactory which shall be used</param>
        /// <param name="jobModifications">Modifications to be considered</param>
        public DownloadJobPreparation(
            IConnectionTarget source,
            ISyncItemFactory syncItemFactory,
            ISyncActionFactory syncActionFactory,
            ICollection<Modification> jobModifications)
        {
            this.source = source;
            this.syncItemFactory = syncItemFactory;
            this.syncActionFactory = syncActionFactory;
            this.jobModifications = jobModifications;
        }

        /// <inheritdoc/>
        public IList<SyncItem> SyncItems
        {
            get
            {
                if (this.syncItems == null)
                {
                    throw new InvalidOperationException("Preparation not executed yet");
                }

                // Each read builds a new list, but the list holds the same item objects, so
                // actions, IsActive flags and dependencies set through it stay on the stored
                // items.
                return this.syncItems.Cast<SyncItem>().ToList();
            }
        }

        /// <inheritdoc/>
        public IEnumerable<IRepositoryFilter> Filters { get; set; }

        /// <inheritdoc/>
        public void ComputeSyncItems(ISyncJobProgress progress)
        {
            this.source.CheckAvailability();
            progress.ProgressChanged(-1, Resources.ComputingDifferences);
            this.ComputeSyncItems(this.jobModifications, progress);
        }

        /// <inheritdoc/>
        public void ComputeConflicts(ISyncJobProgress progress)
        {
        }

        /// <inheritdoc/>
        public void ComputeSyncActions(ISyncJobProgress progress)
        {
            // Actions must exist before the next steps, because both dependencies and the active
            // state are derived from each item's SynchronizationActions.
            foreach (var syncItem in this.SyncItems)
            {
                syncItem.SynchronizationActions = this.syncActionFactory.CreateSyncActions(syncItem).ToList();
            }

            ComputeDownloadDependencies(this.SyncItems);

            SetDefaultActiveStateOfSyncItems(this.SyncItems);
            // Where is lazy, so its test runs while DeactivateAllDependents iterates. An item
            // switched off there as another item's dependent therefore also counts as inactive
            // when it is reached later in the list, and its own dependents are switched off as
            // well.
            var syncItemsToDeactivate =
                this.SyncItems.Where(i => !i.IsActive);

            DeactivateAllDependents(syncItemsToDeactivate);
        }

        internal static void ComputeDownloadDependencies(IList<SyncItem> syncItems)
        {
            foreach (var syncItem in syncItems)
            {
                // A directory deleted on the destination depends on each of its children, so the
                // children are handled before the directory is removed.
                if (syncItem.SynchronizationActions.Any(
                        action => (action as DeleteDirectorySyncAction) != null && action.ExecuteOnDestination))
                {
                    foreach (var childItem in syncItem.Children)
                    {
                        syncItem.AddDependsOn(childItem);
                    }
                }

                // For an added file or directory the link is reversed: each child depends on it,
                // so the parent is created first.
                if (syncItem.SynchronizationActions.Any(action => (action is AddFileSyncAction || action is AddDirectorySyncAction) && action.ExecuteOnDestination))
                {
                    foreach (var childItem in syncItem.Children)
                    {
                        childItem.AddDependsOn(syncItem);
                    }
                }

                ComputeRenameDependency(syncItem, syncItems);
            }
        }

        internal static void ComputeRenameDependency(SyncItem syncItem, IEnumerable<SyncItem> syncItems)
        {
            // Only items whose actions are all adds take part; an item with no actions also
            // passes, since Any is false on an empty list.
            if (syncItem.SynchronizationActions.Any(action => !(action is AddFileSyncAction) && !(action is AddDirectorySyncAction)))
            {
                return;
            }

            // Example: an item whose modification has original path "A\B" looks for an item whose
            // modification also has original path "A\B", compared with Normalize.ArePathsEqual. An
            // item without a modification uses its target path instead. If another item matches,
            // the add waits for it.
            string path = syncItem.Modification != null ? 
                            syncItem.Modification.OriginalPath : 
                            syncItem.TargetPath;

            SyncItem itemWithRenameActionForPath = 
                syncItems
                    .FirstOrDefault(i => i.Modification != null && Normalize.ArePathsEqual(i.Modification.OriginalPath, path));

            if ((itemWithRenameActionForPath != null) && (itemWithRenameActionForPath != syncItem))
            {
                syncItem.AddDependsOn(itemWithRenameActionForPath);
            }
        }

        internal static void DeactivateAllDependents(IEnumerable<SyncItem> syncItemsToDeactivate)
        {
            // Only inactive items that have dependents matter here; GetDependentsRecursive also
            // reaches dependents of dependents.
            foreach (var deactivatedSyncItem in syncItemsToDeactivate.Where(i => i.Dependents.Any()))
            {
                foreach (var syncItem in deactivatedSyncItem.GetDependentsRecursive())
                {
                    syncItem.IsActive = false;
                }
            }
        }

        internal static void SetDefaultActiveStateOfSyncItems(IEnumerable<SyncItem> syncItems)
        {
            foreach (var syncItem in syncItems)
            {
                // An item starts active if it has no modification, its modification is deleted or
                // unknown, or none of its actions runs on the destination and no parent carries a
                // deleted action. Every other item starts inactive.
                if (syncItem.Modification == null 
                    || syncItem.Modification.Type == ModificationType.Deleted 
                    || syncItem.Modification.Type == ModificationType.Unknown 
                    || (syncItem.SynchronizationActions.All(action => !action.ExecuteOnDestination)
                        && !SyncAction.HasParentSyncItemWithDeletedSyncAction(syncItem)))
                {
                    syncItem.IsActive = true;
                }
                else
                {
                    syncItem.IsActive = false;
                }
            }
        }

        /// <summary>
        /// Each created item is reported to progress as soon as the list exists, before any actions
        /// are attached.
        /// </summary>
        private void ComputeSyncItems(
            ICollection<Modification> modifications, 
            ISyncJobProgress progress)
        {
            var infoBuilder = new OnlineInfoBuilder(this.Filters);
            IList<TargetInfo> targetInfos = infoBuilder.ComputeTargteInfos(modifications, this.source);

            this.syncItems = this.syncItemFactory.CreateDownloadSyncItems(modifications, targetInfos);
            foreach (var item in this.syncItems)
            {
                progress.ItemCreated(item);
            }
        }
    }
}
