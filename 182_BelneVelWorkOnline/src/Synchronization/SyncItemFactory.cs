/*
 * Turns modifications, and for downloads the target's own file listing, into sync items that are
 * linked into a parent/child tree, given dependencies on each other and sorted. The upload path
 * drops unchanged entries, sets which items are active, drains the store's queue to derive
 * dependencies, builds the tree, checks each item for a dependency cycle and orders parents before
 * children. The download path first drops modifications that already match the target, turns the
 * target entries no modification claimed into items of their own, and links target directories to
 * their contents and to modification items before deriving dependencies. A detected cycle is
 * reported through the item's ErrorDescription rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.FileOperationsUtil;
using BelneVel.WorkOnline.Modifications;

namespace BelneVel.WorkOnline.Synchronization
{
	/// <summary>
	/// This factory creates synchronization items out of a modification tree and or a list of target items
	/// </summary>
	/// <remarks>
	/// When creating the sync items a dependency tree is built for synchronization.
	/// </remarks>
	public class SyncItemFactory : ISyncItemFactory
	{
		/// <summary>
		/// Creates the set of synchronization items from the specified modifications.
		/// </summary>
		// The selected modifications can be null
		public IList<UploadSyncItem> CreateUploadSyncItems(ICollection<Modification> allModifications, ICollection<Modification> selectedModifications)
		{
			// Entries of type None never become items. An all-unchanged tree therefore gives an
			// empty store, and the guard below then skips the steps that call GetRoot, whose
			// First() needs at least one item.
			var syncItemStore = new SyncItemStore<UploadSyncItem>(allModifications.Where(s => s.Type != ModificationType.None));
			if (syncItemStore.Items.Count > 0)
			{
				// Selection runs before the dependency steps. ComputeIsSelected assigns IsActive
				// outright, so running it afterwards would undo the activation those steps push
				// from an item onto its dependencies.
				ComputeIsSelected(syncItemStore, selectedModifications);
				ComputeUploadDependencies(syncItemStore);
				BuildModificationSyncItemTree(syncItemStore.Items.Values.ToDictionary(t => t.Modification, a => (SyncItem)a));
			}

			// Each item is checked on its own, so every item on a cycle gets its own
			// ErrorDescription.
			foreach (var modificationSyncItem in syncItemStore)
			{
				CheckForCircularDependencies(modificationSyncItem);
			}

			return SortItems(syncItemStore);
		}

		/// <summary>
		/// Creates the set of synchronization items from the specified modifications and target files.
		/// </summary>
		public IList<DownloadSyncItem> CreateDownloadSyncItems(ICollection<Modification> modifications, IList<TargetInfo> targetInfos)
		{
			// CreateSyncItemStore removes each matched entry from targetInfos. It must therefore
			// run before CreateTargetSyncItems, which should see only the target entries that no
			// modification claimed.
			var syncItemStore = CreateSyncItemStore(modifications, targetInfos);
			var targetSyncItems = CreateTargetSyncItems(targetInfos);
			// The tree is built before the dependencies because ComputeDownloadDependencies reads
			// each item's Parent for its delete and add rules.
			BuildDownloadSyncItemTree(syncItemStore, targetSyncItems);
			ComputeDownloadDependencies(syncItemStore, targetSyncItems);
			foreach (var downloadSyncItem in syncItemStore.Union(targetSyncItems))
			{
				CheckForCircularDependencies(downloadSyncItem);
			}

			return SortItems(syncItemStore.Union(targetSyncItems).ToList());
		}

		/// <summary>
		/// For each target directory item, the modification item whose current path equals the
		/// directory's parent path becomes its parent. Every other target item lying directly
		/// inside it becomes its child. For example, target directory R/P/Sub is attached under the
		/// modification for R/P, and target file R/P/Sub/a.src under R/P/Sub. Target files get a
		/// parent only from a target directory. Paths are compared case-insensitively.
		/// </summary>
		internal static void BuildDownloadSyncItemTree(SyncItemStore<DownloadSyncItem> modificationSyncItems, IList<DownloadSyncItem> targetSyncItems)
		{
			foreach (var directorySyncItem in targetSyncItems.Where(s => s.IsDirectory))
			{
				string parentDirectory = Path.GetDirectoryName(directorySyncItem.TargetPath);
				var modificationSyncItem =
					modificationSyncItems.FirstOrDefault(
						s => s.Modification.CurrentPath.Equals(parentDirectory, StringComparison.InvariantCultureIgnoreCase));
				if (modificationSyncItem != null)
				{
					directorySyncItem.Parent = modificationSyncItem;
					modificationSyncItem.Children.Add(directorySyncItem);
				}

				foreach (var targetSyncItem in targetSyncItems)
				{
					if (targetSyncItem == directorySyncItem)
					{
						continue;
					}

					// Path.GetDirectoryName returns null for a root path, so the empty-string
					// fallback keeps Equals from being called on null.
					if ((Path.GetDirectoryName(targetSyncItem.TargetPath) ?? String.Empty).Equals(directorySyncItem.TargetPath, StringComparison.InvariantCultureIgnoreCase))
					{
						targetSyncItem.Parent = directorySyncItem;
						directorySyncItem.Children.Add(targetSyncItem);
					}
				}
			}

			// Finally, the modification items are linked among themselves, as for uploads.
			BuildModificationSyncItemTree(modificationSyncItems.ToDictionary(s => s.Modification, s => (SyncItem)s));
		}

		/// <summary>
		/// Internal for unit testing.
		/// </summary>
		internal static void BuildModificationSyncItemTree(IDictionary<Modification, SyncItem> syncItems)
		{
			foreach (var syncItem in syncItems.Values)
			{
				var directoryModification = syncItem.Modification.Parent;
				if ((directoryModification != null) && (syncItems.TryGetValue(directoryModification, out var parentItem)))
				{
					syncItem.Parent = parentItem;
					parentItem.Children.Add(syncItem);
				}
			}
		}

		// When 3 or more files are moved/renamed to each other simultaneously, the first rename operation depends on the others.
		// Example: Moving files A B and C to B C and A simultaneously,
		// then an attempt to move A to B must depend on the other two (because B and C exist locally already).
		internal static void ComputeCorrelatedRenameDependencies(UploadSyncItem syncItem, SyncItemStore<UploadSyncItem> syncItems, IList<Modification> renamedModifications)
		{
			// Matching uses names only, not directories, case-insensitively, and the first match
			// wins. When the item is active, the dependency is activated too, so a selected rename
			// never runs without the one freeing its name.
			if ((syncItem.Modification == null) || (syncItem.Modification.Type.ContainsNot(ModificationType.Renamed)))
			{
				return;
			}

			// If there is a modification that will vacate a name the current modification wants to take
			var modificationToDependOn = renamedModifications.FirstOrDefault(m =>
				m.OriginalName.Equals(syncItem.Modification.CurrentName, StringComparison.InvariantCultureIgnoreCase));

			if (modificationToDependOn != null)
			{
				var dependencySyncItem = syncItems.GetOrAdd(modificationToDependOn);
				syncItem.AddDependsOn(dependencySyncItem);
				if (syncItem.IsActive)
				{
					dependencySyncItem.IsActive = true;
				}
			}
		}

		// A deleted item depends on a renamed file that currently occupies its original path.
		internal static void ComputeDownloadDeleteAndRenameDependencies(SyncItem syncItem, SyncItemStore<DownloadSyncItem> syncItemStore, IEnumerable<Modification> lookupModifications)
		{
			// The download caller passes only renamed modifications here. A deleted item therefore
			// waits for the renamed file now sitting at its original path. A modification matching
			// itself is ignored, and IsActive is not propagated.
			var modification = syncItem.Modification;
			if (modification.Type.ContainsNot(ModificationType.Deleted))
			{
				return;
			}

			var relatedModification = lookupModifications.OfType<FileModification>().FirstOrDefault(
				m =>
					FileOperationsUtil.Normalize.ArePathsEqual(m.CurrentPath, modification.OriginalPath));

			if ((relatedModification != null) && (relatedModification != modification))
			{
				var dependencySyncItem = syncItemStore.GetOrAdd(relatedModification);
				syncItem.AddDependsOn(dependencySyncItem);
			}
		}

		// Makes sure that a src file and its dat file are always selected together,
		// so that there are no half-updated programs on the target.
		internal static void ComputeIsSelected(SyncItemStore<UploadSyncItem> syncItemStore, ICollection<Modification> selectedModifications)
		{
			// With a null selection, IsActive keeps the value the constructor set (true), so every
			// item takes part.
			foreach (var uploadSyncItem in syncItemStore)
			{
				if (selectedModifications != null)
				{
					uploadSyncItem.IsActive = selectedModifications.Contains(uploadSyncItem.Modification);
				}
			}

			// The lookup is keyed by current path, case-insensitively. If two items share a path,
			// the later one wins.
			var lookupDictionary = new Dictionary<string, UploadSyncItem>(StringComparer.InvariantCultureIgnoreCase);
			foreach (var uploadSyncItem in syncItemStore)
			{
				lookupDictionary[uploadSyncItem.Modification.CurrentPath] = uploadSyncItem;
			}

			// Pairing only ever activates items and never deactivates them. For example, an active
			// Prog.src activates Prog.dat if that file has an item, and the same holds the other
			// way round.
			foreach (var uploadSyncItem in syncItemStore)
			{
				if (uploadSyncItem.IsActive)
				{
					string extension = Path.GetExtension(uploadSyncItem.Modification.CurrentPath);
					string pairFileToBeSelected = null;
					if (".src".Equals(extension, StringComparison.CurrentCultureIgnoreCase))
					{
						pairFileToBeSelected = Path.ChangeExtension(uploadSyncItem.Modification.CurrentPath, ".dat");
					}
					else if (".dat".Equals(extension, StringComparison.CurrentCultureIgnoreCase))
					{
						pairFileToBeSelected = Path.ChangeExtension(uploadSyncItem.Modification.CurrentPath, ".src");
					}

					if (!string.IsNullOrEmpty(pairFileToBeSelected))
					{
						if (lookupDictionary.TryGetValue(pairFileToBeSelected, out var syncItemToFindPairFor))
						{
							syncItemToFindPairFor.IsActive = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Deletes are matched on the exact Deleted type, while moves and renames match on a
		/// contained flag. So a modification that is both moved and renamed appears in both lists.
		/// The lists cover every descendant of the root, including those without items.
		/// </summary>
		internal static void ComputeUploadDependencies(SyncItemStore<UploadSyncItem> syncItemStore)
		{
			var rootDirectoryModification = GetRoot(syncItemStore);
			var deleteModifications =
				rootDirectoryModification.Descendants.Where(m => m.Type == ModificationType.Deleted).ToList();
			var movedModifications = rootDirectoryModification.Descendants.Where(m => m.Type.Contains(ModificationType.Moved))
				.ToList();
			var renamedModifications = rootDirectoryModification.Descendants.Where(m => m.Type.Contains(ModificationType.Renamed))
				.ToList();

			// The loop runs until the store's queue is empty, so any item put on it during the
			// loop is processed too.
			while (syncItemStore.Queue.Count > 0)
			{
				var syncItem = syncItemStore.Queue.Dequeue();
				ComputeParentAddDependencies(syncItem, syncItemStore);
				ComputeChildDeleteDependencies(syncItem, syncItemStore);
				ComputeRenameDeleteDependencies(syncItem, syncItemStore, deleteModifications);
				ComputeDeleteMoveDependencies(syncItem, syncItemStore, movedModifications);
				ComputeCorrelatedRenameDependencies(syncItem, syncItemStore, renamedModifications);
			}
		}

		/// <summary>
		/// A file with type None and an equal checksum is skipped, and so is an unchanged directory
		/// that also exists as a target directory. A deleted file that still exists on the target
		/// is kept, with ExistsOnTarget set. Root and top-level (mirror) modifications never get an
		/// item, even though their matching target entry is still removed from the list.
		/// </summary>
		internal static SyncItemStore<DownloadSyncItem> CreateSyncItemStore(IEnumerable<Modification> modifications, IList<TargetInfo> targetInfos)
		{
			var syncItemStore = new SyncItemStore<DownloadSyncItem>();

			foreach (var modification in modifications)
			{
				bool existsOnTarget = false;
				bool isDirectory = modification is DirectoryModification;

				string path = modification.CurrentPath;
				var targetInfo = targetInfos.FirstOrDefault(tf => tf.Path.Equals(path, StringComparison.InvariantCultureIgnoreCase));

				// Is this file really different from what is on the target already (not just in metadata)?
				if (targetInfo != null)
				{
					existsOnTarget = true;
					// This mutates the caller's list. The removal is what keeps an entry from also
					// becoming a target-only item later.
					targetInfos.Remove(targetInfo);

					bool isUnmodified = ((modification.Type == ModificationType.None) && FilesAreEqual(modification as FileModification, targetInfo as TargetFileInfo))
									|| DirectoryIsUnmodified(modification as DirectoryModification, targetInfo as TargetDirectoryInfo);

					if (isUnmodified)
					{
						continue;
					}
				}

				if (!IsMirror(modification))
				{
					var syncItem = new DownloadSyncItem(modification)
					{
						ExistsOnTarget = existsOnTarget,
						IsDirectory = isDirectory
					};
					syncItemStore.Add(syncItem);
				}
			}

			return syncItemStore;
		}

		/// <summary>
		/// Each target file or directory entry becomes an active item with no modification, marked
		/// as existing on the target. Directory items carry a null checksum, and entries of any
		/// other TargetInfo type are ignored.
		/// </summary>
		internal static IList<DownloadSyncItem> CreateTargetSyncItems(IEnumerable<TargetInfo> targetInfos)
		{
			IList<DownloadSyncItem> targetSyncItems = new List<DownloadSyncItem>();
			foreach (var targetInfo in targetInfos)
			{
				var fileInfo = targetInfo as TargetFileInfo;

				DownloadSyncItem targetSyncItem = null;
				if (fileInfo != null)
				{
					targetSyncItem = new DownloadSyncItem(fileInfo.Path, fileInfo.Checksum)
					{
						ExistsOnTarget = true,
						IsDirectory = false
					};

					targetSyncItems.Add(targetSyncItem);
				}
				else if (targetInfo is TargetDirectoryInfo)
				{
					targetSyncItem = new DownloadSyncItem(targetInfo.Path, null)
					{
						ExistsOnTarget = true,
						IsDirectory = true
					};
					targetSyncItems.Add(targetSyncItem);
				}

				if (targetSyncItem != null)
				{
					targetSyncItem.IsActive = true;
				}
			}

			return targetSyncItems;
		}

		// Returns true, if the specified modification is the root modification or a direct child of it.
		// There is no connection target for these modifications.
		internal static bool IsMirror(Modification modification)
		{
			return modification.Parent == null || modification.Parent.Parent == null;
		}

		/// <summary>
		/// Places parents before their children. A root item is appended, and a child is inserted
		/// right after its parent, so later siblings land ahead of earlier ones. For example, with
		/// queue [C1, C2, P] (both C's children of P), C1 and C2 are requeued, P is added, then C1
		/// gives [P, C1] and C2 gives [P, C2, C1]. Every Parent must itself be among the items,
		/// since an item whose parent is never placed keeps being requeued.
		/// </summary>
		internal static IList<T> SortItems<T>(IEnumerable<T> syncItems) where T : SyncItem
		{
			var sortedSyncItemList = new List<T>();
			var unsortedSyncItemList = new Queue<T>(syncItems);

			while (unsortedSyncItemList.Count > 0)
			{
				T item = unsortedSyncItemList.Dequeue();
				var parentItem = item.Parent;
				if (parentItem == null)
				{
					sortedSyncItemList.Add(item);
					continue;
				}

				var parent = parentItem as T;
				int parentIndex = sortedSyncItemList.IndexOf(parent);
				if (parentIndex >= 0)
				{
					sortedSyncItemList.Insert(parentIndex + 1, item);
				}
				else
				{
					unsortedSyncItemList.Enqueue(item);
				}
			}

			return sortedSyncItemList;
		}

		internal void ComputeDownloadDependencies(SyncItemStore<DownloadSyncItem> syncItemStore, IList<DownloadSyncItem> targetSyncItems)
		{
			// Target-only items first get dependencies on the target directory that directly
			// contains them.
			ComputeNestedAddDependencies(targetSyncItems);

			// GetRoot needs at least one item, so the modification-based rules run only for a
			// non-empty store. Unlike the upload rules, none of them changes IsActive.
			if (syncItemStore.Count > 0)
			{
				List<Modification> renameModifications =
					GetRoot(syncItemStore).Descendants.Where(m => m.Type.Contains(ModificationType.Renamed)).ToList();

				while (syncItemStore.Queue.Count > 0)
				{
					DownloadSyncItem syncItem = syncItemStore.Queue.Dequeue();
					ComputeCorrelatedRenameDependencies(syncItem, syncItemStore, renameModifications);
					ComputeDownloadDeleteAndRenameDependencies(syncItem, syncItemStore, renameModifications);

					// A deleted item under a deleted parent is made to depend on that parent.
					if ((syncItem.Modification.Type == ModificationType.Deleted) && syncItem.Parent != null
						&& (syncItem.Parent.Modification.Type == ModificationType.Deleted))
					{
						syncItem.AddDependsOn(syncItem.Parent);
					}

					// For an added item under an added parent, the parent is made to depend on the
					// child, the reverse direction of the delete rule.
					if ((syncItem.Modification.Type == ModificationType.Added) && (syncItem.Parent != null)
						&& (syncItem.Parent.Modification.Type == ModificationType.Added))
					{
						syncItem.Parent.AddDependsOn(syncItem);
					}
				}
			}
		}

		/// <summary>
		/// Walks the dependency graph depth first from the item, with the stack holding the current
		/// path. Reaching the item again records the path as its error. For example, if A depends
		/// on B and B on A, the stack becomes [A, B, A] and A's message lists A -&gt; B -&gt; A.
		/// </summary>
		private static void CheckForCircularDependencies(SyncItem syncItem)
		{
			if (syncItem.DependsOn.Count == 0)
			{
				return;
			}

			var stack = new List<SyncItem>(5) { syncItem };
			CheckForCircularDependencies(syncItem, stack, syncItem.DependsOn);
		}

		private static void CheckForCircularDependencies(SyncItem checkItem, IList<SyncItem> stack, IEnumerable<SyncItem> dependsOn)
		{
			foreach (var currentSyncItem in dependsOn)
			{
				// An item already on the path is skipped unless it is the start item, which keeps
				// the walk from looping forever on other cycles.
				if ((currentSyncItem != checkItem) && stack.Contains(currentSyncItem))
				{
					continue;
				}

				stack.Add(currentSyncItem);
				// Only cycles that lead back to checkItem are detected; a cycle further down that
				// never returns to it is skipped.
				if (currentSyncItem == checkItem)
				{
					checkItem.ErrorDescription = GetLocalizedDependencyMessage(stack);
					return;
				}

				CheckForCircularDependencies(checkItem, stack, currentSyncItem.DependsOn);
				stack.RemoveAt(stack.Count - 1);
			}
		}

		// If a directory is deleted, the content of this directory must be deleted on the robot first
		private static void ComputeChildDeleteDependencies(SyncItem syncItem, SyncItemStore<UploadSyncItem> syncItems)
		{
			// Every direct child of the deleted directory's modification gets an item through
			// GetOrAdd, whatever the child's type. When the directory is active, each child is
			// activated as well.
			if ((!(syncItem.Modification is DirectoryModification directoryModification))
				|| (directoryModification.Type != ModificationType.Deleted))
			{
				return;
			}

			foreach (var currentModification in directoryModification.Children)
			{
				var dependencySyncItem = syncItems.GetOrAdd(currentModification);
				syncItem.AddDependsOn(dependencySyncItem);
				if (syncItem.IsActive)
				{
					dependencySyncItem.IsActive = true;
				}
			}
		}

		// A renamed item depends on the renamed file that currently carries its original name.
		private static void ComputeCorrelatedRenameDependencies(DownloadSyncItem modificationSyncItem, SyncItemStore<DownloadSyncItem> syncItemStore, IEnumerable<Modification> renamedModifications)
		{
			if ((modificationSyncItem.Modification == null) || modificationSyncItem.Modification.Type.ContainsNot(ModificationType.Renamed))
			{
				return;
			}

			// This is the reverse of the upload rule: the match is a renamed file whose current
			// name equals this item's original name. For example, if X is renamed a→b and Y is
			// renamed c→a, then X depends on Y. Only names are compared, case-insensitively.
			var modificationToDependOn = renamedModifications.FirstOrDefault(m => m.CurrentName.Equals(modificationSyncItem.Modification.OriginalName, StringComparison.InvariantCultureIgnoreCase) && (m is FileModification));
			if (modificationToDependOn != null)
			{
				var dependencySyncItem = syncItemStore.GetOrAdd(modificationToDependOn);
				modificationSyncItem.AddDependsOn(dependencySyncItem);
			}
		}

		private static void ComputeDeleteMoveDependencies(SyncItem syncItem, SyncItemStore<UploadSyncItem> syncItems, IEnumerable<Modification> movedModifications)
		{
			if (!(syncItem.Modification is DirectoryModification directoryModification))
			{
				return;
			}

			if (directoryModification.Type != ModificationType.Deleted)
			{
				return;
			}

			// The deleted directory depends on every moved modification for which
			// FileOperation.IsParent holds between the directory's original path and the
			// modification's original path. Active directories also activate those moves.
			foreach (var currentModification in movedModifications.Where(m => FileOperation.IsParent(directoryModification.OriginalPath, m.OriginalPath)))
			{
				var dependencySyncItem = syncItems.GetOrAdd(currentModification);
				syncItem.AddDependsOn(dependencySyncItem);
				if(syncItem.IsActive)
				{
					dependencySyncItem.IsActive = true;
				}
			}
		}

		private static void ComputeNestedAddDependencies(IList<DownloadSyncItem> targetSyncItems)
		{
			// The matching is the same as in BuildDownloadSyncItemTree: an item depends on a
			// target directory only when its own directory path equals that directory's path,
			// case-insensitively.
			foreach (var directorySyncItem in targetSyncItems.Where(s => s.IsDirectory))
			{
				foreach (var targetSyncItem in targetSyncItems)
				{
					if (targetSyncItem == directorySyncItem)
					{
						continue;
					}

					if ((Path.GetDirectoryName(targetSyncItem.TargetPath) ?? String.Empty).Equals(directorySyncItem.TargetPath, StringComparison.InvariantCultureIgnoreCase))
					{
						// A child must depend on its parent
						targetSyncItem.AddDependsOn(directorySyncItem);
					}
				}
			}
		}

		// Dependencies are added when a new entity is added, such that its parent directory must be added first.
		private static void ComputeParentAddDependencies(SyncItem syncItem, SyncItemStore<UploadSyncItem> syncItems)
		{
			var modification = syncItem.Modification;
			if (modification == null)
			{
				return;
			}

			// Only the direct parent is considered. For example, a new file inside a newly added
			// directory Sub depends on Sub, and Sub becomes active when the file is.
			var parentModification = modification.Parent;
			if ((parentModification == null) || (parentModification.Type != ModificationType.Added))
			{
				return;
			}

			var dependencySyncItem = syncItems.GetOrAdd(parentModification);
			syncItem.AddDependsOn(dependencySyncItem);
			if (syncItem.IsActive)
			{
				dependencySyncItem.IsActive = true;
			}
		}

		// Modifications can be delete, and then renamed or moved to after that.
		// In this case the other operation must depend on the delete
		private static void ComputeRenameDeleteDependencies(SyncItem syncItem, SyncItemStore<UploadSyncItem> syncItems, IEnumerable<Modification> lookupModifications)
		{
			var modification = syncItem.Modification;
			// The rule applies to added, renamed and moved items. The lookup list contains only
			// exact-Deleted modifications, and matching is by file name, case-insensitively. For
			// example, if a.src is deleted and b.src is renamed to a.src, the rename depends on
			// the delete, and the delete is activated with it.
			if (modification.Type.ContainsNot(ModificationType.Added) && modification.Type.ContainsNot(ModificationType.Renamed) && modification.Type.ContainsNot(ModificationType.Moved))
			{
				return;
			}

			var relatedDeleteModification =
				lookupModifications.FirstOrDefault(
					d => d.OriginalName.Equals(syncItem.Modification.CurrentName, StringComparison.InvariantCultureIgnoreCase) && (d is FileModification));

			if (relatedDeleteModification == null)
			{
				return;
			}

			if (relatedDeleteModification.Equals(syncItem.Modification))
			{
				return;
			}

			var dependencySyncItem = syncItems.GetOrAdd(relatedDeleteModification);
			syncItem.AddDependsOn(dependencySyncItem);
			if (syncItem.IsActive)
			{
				dependencySyncItem.IsActive = true;
			}
		}

		// A directory counts as unmodified if it exists on the target and has no modification.
		private static bool DirectoryIsUnmodified(DirectoryModification directoryModification, TargetDirectoryInfo targetDirectoryInfo)
		{
			if ((directoryModification == null) || (targetDirectoryInfo == null))
			{
				return false;
			}

			return directoryModification.Type == ModificationType.None;
		}

		/// <summary>
		/// Both sides must be file types, or the result is false. Equality then rests only on the
		/// current checksum matching the target checksum.
		/// </summary>
		private static bool FilesAreEqual(FileModification fileModification, TargetFileInfo targetFileInfo)
		{
			if ((fileModification == null) || (targetFileInfo == null))
			{
				return false;
			}

			// If the file was deleted but still exists on the target, we don't want this modification
			if (fileModification.Type == ModificationType.Deleted)
			{
				return false;
			}

			return fileModification.CurrentChecksum.Equals(targetFileInfo.Checksum);
		}

		/// <summary>
		/// Joins the paths with a line break and " -&gt; " before each following entry, for example
		/// "A", newline, " -&gt; B", newline, " -&gt; A". The result is placed into the
		/// CircularDependencies resource format.
		/// </summary>
		private static string GetLocalizedDependencyMessage(IList<SyncItem> circularStack)
		{
			var stringBuilder = new StringBuilder(GetPath(circularStack[0]));
			for (int i = 1; i < circularStack.Count; i++)
			{
				stringBuilder.Append(Environment.NewLine);
				stringBuilder.Append(" -> ");
				stringBuilder.Append(GetPath(circularStack[i]));
			}

			return String.Format(Properties.Resources.CircularDependencies, stringBuilder);
		}

		private static string GetPath(SyncItem syncItem)
		{
			// Target-only items have no modification, so their target path names them.
			if (syncItem.Modification == null)
			{
				return syncItem.TargetPath;
			}

			return syncItem.Modification.CurrentPath;
		}
		/// <summary>
		/// Walks up from the first item's modification parent to the topmost directory. It needs a
		/// non-empty sequence whose first item has a modification with a parent, so both callers
		/// check for items first.
		/// </summary>
		private static DirectoryModification GetRoot<T>(IEnumerable<T> syncItems) where T : SyncItem
		{
			var directoryModification = syncItems.First().Modification.Parent;
			while (directoryModification.Parent != null)
			{
				directoryModification = directoryModification.Parent;
			}

			return directoryModification;
		}
	}
}
