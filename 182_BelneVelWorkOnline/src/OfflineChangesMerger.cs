/*
 * Reconciles the modification tree built from the current file system with one saved earlier, so
 * that offline changes end up as Added, Deleted, Moved, Renamed or Changed states on the current
 * tree. It first pairs children that kept their name at the same place, copying original name,
 * path and checksum from each saved node onto its current partner. Nodes left unpaired on either
 * side are then matched heuristically: files by checksum under the same parent or by name
 * anywhere, and directories by a checksum of their child names. Remaining current nodes become
 * Added, and remaining saved nodes are attached to the current tree as Deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Modifications;
namespace BelneVel.WorkOnline
{
    static class OfflineChangesMerger
    {
        public static void Merge(DirectoryModification currentRoot, DirectoryModification persistedRoot)
        {
            // These lists collect nodes with no name match at their position. The search passes
            // below remove entries as they pair them.
            var unhandledCurrent = new List<Modification>();
            var unhandledPersisted = new List<Modification>();

            MergeOneToOneModifications(currentRoot, persistedRoot, unhandledCurrent, unhandledPersisted);

            bool restart;
            // A folder match merges that folder's children, which can add new leftovers to both
            // lists. The passes therefore repeat until a round finds no folder match; file matches
            // alone never restart the loop.
            do
            {
                SearchOfflineFileRenames(unhandledCurrent, unhandledPersisted);
                SearchOfflineFileMoves(unhandledCurrent, unhandledPersisted);
                restart = SearchOfflineFolderMovesAndRenames(unhandledCurrent, unhandledPersisted);
            }
            while (restart);

            // Current nodes still unmatched did not exist in the saved state. A directory also
            // passes Added to its children through SetChildrenState.
            foreach (var currentModification in unhandledCurrent)
            {
                currentModification.Type = ModificationType.Added;
                var directoryModification = currentModification as DirectoryModification;
                if (directoryModification != null)
                {
                    directoryModification.SetChildrenState(ModificationType.Added, true);
                }
            }

            foreach (var persistedModification in unhandledPersisted)
            {
                // Saved nodes with no counterpart are re-attached so that their deletion can be
                // shown. If their parent chain no longer exists by name in the current tree, they
                // are dropped.
                var parent = FindParent(currentRoot, persistedModification);
                if (parent != null)
                {
                    parent.AddChild(persistedModification);
                    persistedModification.Type = ModificationType.Deleted;
                    var directoryModification = persistedModification as DirectoryModification;
                    if (directoryModification != null)
                    {
                        directoryModification.SetChildrenState(ModificationType.Deleted, true);
                    }
                }
            }
        }

        /// <summary>
        /// Pairs each saved child with a not-yet-paired current child of the same kind, first by
        /// current name and then by the saved node's original name, ignoring case under the current
        /// culture. handledChildren keeps a current child from pairing twice. Paired directories
        /// are merged and then recursed into. Saved children with no partner, and current children
        /// never chosen, go to the unhandled lists.
        /// </summary>
        private static void MergeOneToOneModifications(DirectoryModification current, DirectoryModification persisted, IList<Modification> unhandledCurrent, IList<Modification> unhandledPersisted)
        {
            var handledChildren = new HashSet<Modification>();
            // Saved children already marked Deleted are visited last, so a live saved node claims
            // a name before a deleted one with the same name can.
            foreach (var persistedModification in persisted.Children.OrderBy(OneToOneChildrenOrder))
            {
                var currentModification = FindChildByModification(current, persistedModification, handledChildren);
                if (currentModification == null)
                {
                    currentModification = FindChildByModificationWithOriginalName(current, persistedModification, handledChildren);
                    if (currentModification == null)
                    {
                        unhandledPersisted.Add(persistedModification);
                        continue;
                    }
                }

                handledChildren.Add(currentModification);
                var directoryModification = currentModification as DirectoryModification;
                if (directoryModification != null)
                {
                    // The cast holds because the lookup searched only for the same type as the
                    // saved node.
                    MergeDirectory(directoryModification, (DirectoryModification)persistedModification);
                    MergeOneToOneModifications(directoryModification, (DirectoryModification)persistedModification, unhandledCurrent, unhandledPersisted);
                }
                else
                {
                    MergeFile((FileModification)currentModification, (FileModification)persistedModification);
                }
            }

            foreach (var currentModification in current.Children)
            {
                if (!handledChildren.Contains(currentModification))
                {
                    unhandledCurrent.Add(currentModification);
                }
            }
        }

        /// <summary>
        /// Copies the saved original name and path onto the current directory, then decides its
        /// type. A directory that was Added in the saved state stays Added, and a known mirror root
        /// gets None. Otherwise a different original parent path gives Moved, and an unmoved
        /// directory whose name differs from the saved original gives Renamed.
        /// </summary>
        private static void MergeDirectory(DirectoryModification current, DirectoryModification persisted)
        {
            current.OriginalName = persisted.OriginalName;
            current.OriginalPath = persisted.OriginalPath;

            if (persisted.Type == ModificationType.Added)
            {
                current.Type = ModificationType.Added;
            }
            else
            {
                var modificationType = ModificationType.None;

                if (!KnownMirrors.IsKnownMirror(current.CurrentName))
                {
                    var parentPath = KnownMirrors.GetParentPath(persisted.OriginalPath);
                    // Relies on the current parent's OriginalPath already being merged, which
                    // holds because parents are merged before their children are visited. Example:
                    // originally under A but now under B gives Moved.
                    if (!current.Parent.OriginalPath.Equals(parentPath))
                    {
                        modificationType = ModificationType.Moved;
                    }

                    if (modificationType.ContainsNot(ModificationType.Moved)
                        && current.CurrentName != persisted.OriginalName)
                    {
                        modificationType = ModificationType.Renamed;
                    }
                }

                current.Type = modificationType;
            }

            // Writes the current name back onto the saved node. FindParent builds its name chain
            // from saved parents' CurrentName, so this lets it follow renamed folders.
            persisted.CurrentName = current.CurrentName;
        }

        /// <summary>
        /// Makes the same Added, Moved or Renamed decision as MergeDirectory, without the mirror
        /// exception. It also ORs in Changed when the current checksum differs from the saved
        /// original. Example: a moved and edited file ends as Moved | Changed, while a renamed but
        /// unedited one is just Renamed.
        /// </summary>
        private static void MergeFile(FileModification current, FileModification persisted)
        {
            current.OriginalChecksum = persisted.OriginalChecksum;
            current.OriginalName = persisted.OriginalName;
            current.OriginalPath = persisted.OriginalPath;

            if (persisted.Type == ModificationType.Added)
            {
                current.Type = ModificationType.Added;
            }
            else
            {
                var modificationType = ModificationType.None;

                var originalParentPath = KnownMirrors.GetParentPath(persisted.OriginalPath);
                if (!current.Parent.OriginalPath.Equals(originalParentPath))
                {
                    modificationType = ModificationType.Moved;
                }

                if (modificationType.ContainsNot(ModificationType.Moved) && current.CurrentName != persisted.OriginalName)
                {
                    modificationType = ModificationType.Renamed;
                }

                if (current.CurrentChecksum != persisted.OriginalChecksum)
                {
                    modificationType |= ModificationType.Changed;
                }

                current.Type = modificationType;
            }
        }

        /// <summary>
        /// Treats a leftover saved file as renamed when an unpaired current file has the same
        /// checksum and a parent with the same current path, ignoring case. The loop runs backwards
        /// so that RemoveAt(i) does not shift entries still to be visited.
        /// </summary>
        private static void SearchOfflineFileRenames(IList<Modification> unhandledCurrent, IList<Modification> unhandledPersisted)
        {
            for (var i = unhandledPersisted.Count - 1; i >= 0; i--)
            {
                var persistedModification = unhandledPersisted[i] as FileModification;
                if (persistedModification != null)
                {
                    var currentModification = FindFileByChecksumAndParent(unhandledCurrent, persistedModification.CurrentChecksum, persistedModification.Parent.CurrentPath);
                    if (currentModification != null)
                    {
                        MergeFile(currentModification, persistedModification);

                        unhandledPersisted.RemoveAt(i);
                        unhandledCurrent.Remove(currentModification);
                    }
                }
            }
        }

        /// <summary>
        /// Pairs a leftover saved directory with a current one whose GetChildrenNameChecksum is
        /// equal, treating it as moved or renamed. The children of each pair are merged only after
        /// the scan, and their leftovers join the lists for the next round. Returns true when any
        /// pair was found, so Merge runs again.
        /// </summary>
        private static bool SearchOfflineFolderMovesAndRenames(IList<Modification> unhandledCurrent, IList<Modification> unhandledPersisted)
        {
            var renames = new List<KeyValuePair<DirectoryModification, DirectoryModification>>(5);
            for (var i = unhandledPersisted.Count - 1; i >= 0; i--)
            {
                var persistedModification = unhandledPersisted[i] as DirectoryModification;
                if (persistedModification != null)
                {
                    var currentModification = FindDirectoryByChildrenChecksum(unhandledCurrent, persistedModification.GetChildrenNameChecksum());
                    if (currentModification != null)
                    {
                        MergeDirectory(currentModification, persistedModification);

                        unhandledPersisted.RemoveAt(i);
                        unhandledCurrent.Remove(currentModification);

                        renames.Add(new KeyValuePair<DirectoryModification, DirectoryModification>(currentModification, persistedModification));
                    }
                }
            }

            if (renames.Count == 0)
            {
                return false;
            }

            foreach (var pair in renames)
            {
                MergeOneToOneModifications(pair.Key, pair.Value, unhandledCurrent, unhandledPersisted);
            }

            return true;
        }

        /// <summary>
        /// Pairs a leftover saved file with an unpaired current file of the same name, preferring
        /// one with the same checksum as well. A name-only match still goes through MergeFile,
        /// which then adds Changed. Because the rename pass runs first, files that kept both
        /// content and parent are already taken.
        /// </summary>
        private static void SearchOfflineFileMoves(IList<Modification> unhandledCurrent, IList<Modification> unhandledPersisted)
        {
            for (var i = unhandledPersisted.Count - 1; i >= 0; i--)
            {
                var persistedModification = unhandledPersisted[i] as FileModification;
                if (persistedModification != null)
                {
                    var currentModification = FindFileByNameAndChecksum(unhandledCurrent, persistedModification.CurrentName, persistedModification.CurrentChecksum);
                    if (currentModification == null)
                    {
                        currentModification = FindFileByName(unhandledCurrent, persistedModification.CurrentName);
                        if (currentModification == null)
                        {
                            continue;
                        }
                    }

                    MergeFile(currentModification, persistedModification);

                    unhandledPersisted.RemoveAt(i);
                    unhandledCurrent.Remove(currentModification);
                }
            }
        }

        private static Modification FindChildByModification(DirectoryModification parentModification, Modification searchingValue, ICollection<Modification> excludes)
        {
            return searchingValue is DirectoryModification
                ? FindChild<DirectoryModification>(parentModification, searchingValue.CurrentName, excludes)
                : FindChild<FileModification>(parentModification, searchingValue.CurrentName, excludes);
        }

        /// <summary>
        /// Fallback used when the saved node's current name has no match: a current child whose
        /// name equals the saved node's original name is paired instead.
        /// </summary>
        private static Modification FindChildByModificationWithOriginalName(DirectoryModification parentModification, Modification searchingValue, ICollection<Modification> excludes)
        {
            return searchingValue is DirectoryModification
                ? FindChild<DirectoryModification>(parentModification, searchingValue.OriginalName, excludes)
                : FindChild<FileModification>(parentModification, searchingValue.OriginalName, excludes);
        }

        private static FileModification FindFileByChecksumAndParent(IEnumerable<Modification> list, string currentChecksum, string currentPath)
        {
            return list
                .OfType<FileModification>()
                .Where(f => f.CurrentChecksum == currentChecksum)
                .FirstOrDefault(f => f.Parent.CurrentPath.Equals(currentPath, StringComparison.CurrentCultureIgnoreCase));
        }

        private static FileModification FindFileByNameAndChecksum(IEnumerable<Modification> list, string currentName, string currentChecksum)
        {
            return list
                .OfType<FileModification>()
                .Where(f => f.CurrentChecksum == currentChecksum)
                .FirstOrDefault(f => f.CurrentName.Equals(currentName, StringComparison.CurrentCultureIgnoreCase));
        }

        private static FileModification FindFileByName(IEnumerable<Modification> list, string currentName)
        {
            return list
                .OfType<FileModification>()
                .FirstOrDefault(f => f.CurrentName.Equals(currentName, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// The children-name checksum is the only key, so among directories with identical child
        /// names the first one in the list wins.
        /// </summary>
        private static DirectoryModification FindDirectoryByChildrenChecksum(IEnumerable<Modification> list, string childrenNameChecksum)
        {
            return list
                .OfType<DirectoryModification>()
                .FirstOrDefault(f => f.GetChildrenNameChecksum() == childrenNameChecksum);
        }

        private static T FindChild<T>(DirectoryModification parentModification, string currentName, ICollection<Modification> excludes) where T : Modification
        {
            // FindParent passes null for excludes, so every child is considered there. The merge
            // passes pass a set, which skips children that are already paired.
            return excludes == null
                ? parentModification.Children.OfType<T>()
                                    .FirstOrDefault(m => m.CurrentName.Equals(currentName, StringComparison.CurrentCultureIgnoreCase))
                : parentModification.Children.Where(c => !excludes.Contains(c))
                                    .OfType<T>()
                                    .FirstOrDefault(m => m.CurrentName.Equals(currentName, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Collects the saved node's ancestor names from its parent up to the root, then walks down
        /// the current tree from currentRoot. The last entry, the root's own name, is skipped
        /// because currentRoot stands for it. Example: ancestors [B, A, Root] look up A under the
        /// root, then B under A. A missing name yields null, and the node is not attached.
        /// </summary>
        private static DirectoryModification FindParent(DirectoryModification currentRoot, Modification persistedModification)
        {
            var parentCurrentNames = new List<string>(10);
            for (var i = persistedModification.Parent; i != null; i = i.Parent)
            {
                parentCurrentNames.Add(i.CurrentName);
            }

            var current = currentRoot;
            for (var i = parentCurrentNames.Count - 2; i >= 0 && current != null; i--)
            {
                current = FindChild<DirectoryModification>(current, parentCurrentNames[i], null);
            }

            return current;
        }

        /// <summary>
        /// Sort key: 10 for types that include Deleted and 1 for all others, so an ascending
        /// OrderBy puts deleted nodes last.
        /// </summary>
        private static object OneToOneChildrenOrder(Modification m)
        {
            return m.Type.Contains(ModificationType.Deleted) ? 10 : 1;
        }
    }
}
