/*
 * Builds and walks a tree of list adapters for kinematic machines. Directory adapters come from
 * each machine's product path and machine adapters are their leaves. UpdateItemsToShow builds the
 * tree and returns its root directories. The other methods work on that tree: finding a machine by
 * name, expanding the directories above an adapter, hiding items that fail a filter, and picking
 * the first visible machine. All traversals are depth-first and follow the order of each Children
 * list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Diff.ViewModels.Adapter;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.Diff.Components
{
    public static class SearchableListHelper
    {
        /// <summary>
        /// Returns first found adapter of append tree structure of treeItems with equal name to machineReference.
        /// </summary>
        /// <param name="searchableListItemAdapters">The searchable list item adapters.</param>
        /// <param name="machineReference">The machine reference.</param>
        /// <returns>
        /// Null when dit not find or else the item founded.
        /// </returns>
        public static SearchableListItemAdapter AdapterOfKinematicMachineByName(IEnumerable<SearchableListItemAdapter> searchableListItemAdapters, IKinematicMachine machineReference)
        {
            // The leading '#' is removed before matching, so a name of "#M1" matches an adapter
            // whose reference is named "M1", ignoring case.
            var expectedName = machineReference.GetTrafoName(true).TrimStart('#');

            foreach (var item in searchableListItemAdapters)
            {
                if (item is SearchableMachineItemAdapter searchableMachine)
                {
                    if (searchableMachine.Reference == null)
                    {
                        continue;
                    }

                    var adapterName = searchableMachine.Reference.Name;
                    if (string.Equals(expectedName, adapterName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return item;
                    }
                }
                else if (item is SearchableDirectoryItemAdapter searchableDirectory)
                {
                    if (!searchableDirectory.Children.Any())
                    {
                        continue;
                    }

                    // Searches depth-first: a match inside an earlier directory is returned before
                    // any later sibling is checked. The method returns null when nothing matches.
                    var candidateInTree = AdapterOfKinematicMachineByName(searchableDirectory.Children, machineReference);
                    if (candidateInTree != null)
                    {
                        return candidateInTree;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Expands all parents of an adapter until at the first level in the treeview.
        /// </summary>
        /// <param name="searchableListItemAdapters">The searchable list item adapters.</param>
        /// <param name="adapter">The adapter.</param>
        /// <returns>
        /// Boolean indicating if the directory was found for expanding.
        /// </returns>
        public static bool ExpandAllParents(IEnumerable<SearchableListItemAdapter> searchableListItemAdapters, SearchableListItemAdapter adapter)
        {
            // Only directories are searched. An adapter at the first level, or one that isn't in
            // the tree, gives false and expands nothing.
            foreach (var searchableDirectoryAdapter in searchableListItemAdapters.OfType<SearchableDirectoryItemAdapter>())
            {
                // direct parent -> expand
                if (searchableDirectoryAdapter.Children.Any(a => a == adapter))
                {
                    searchableDirectoryAdapter.IsExpanded = true;
                    return true;
                }

                // no parent -> check children
                if (searchableDirectoryAdapter.Children.Any())
                {
                    if (ExpandAllParents(searchableDirectoryAdapter.Children, adapter))
                    {
                        // Each ancestor is expanded as the recursion unwinds, so the whole chain
                        // down to the adapter opens.
                        searchableDirectoryAdapter.IsExpanded = true;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Filters the items recursively with the given filter function.
        /// </summary>
        /// <param name="listAdapters">The list adapters.</param>
        /// <param name="filterFunction">The filter function.</param>
        public static void FilterItems(IEnumerable<SearchableListItemAdapter> listAdapters, Func<SearchableListItemAdapter, bool> filterFunction)
        {
            // Each root is filtered separately, and its visibility and expansion are set as a side
            // effect.
            foreach (var adapter in listAdapters)
            {
                FilterItems(adapter, filterFunction);
            }
        }

        public static SearchableListItemAdapter FirstKinematicMachineAdapter(IEnumerable<SearchableListItemAdapter> searchableListItemAdapters)
        {
            // Hidden items are ignored, so after filtering this finds the first machine that is
            // still shown.
            foreach (var item in searchableListItemAdapters.Where(a => a.IsVisible))
            {
                if (item is SearchableMachineItemAdapter)
                {
                    // first level
                    return item;
                }

                if (item is SearchableDirectoryItemAdapter searchableDirectory && searchableDirectory.Children.Any())
                {
                    // Goes into the first visible directory that has children and returns its
                    // result, even null, without trying later siblings.
                    return FirstKinematicMachineAdapter(searchableDirectory.Children);
                }
            }

            return null;
        }

        /// <summary>
        /// Updates the items to show where all tree elements are visible.
        /// </summary>
        /// <param name="machines">The machines which are used to build the tree.</param>
        /// <returns>List of first level <see cref="SearchableListItemAdapter"/> objects.</returns>
        public static IEnumerable<SearchableListItemAdapter> UpdateItemsToShow(IEnumerable<IKinematicMachineReference> machines)
        {
            if (machines != null)
            {
                // The parent cache is created fresh for each build.
                return GroupKinematicMachines(machines.ToList(), new Dictionary<string, SearchableListItemAdapter>());
            }

            return new List<SearchableListItemAdapter>();
        }

        internal static IEnumerable<SearchableListItemAdapter> GroupKinematicMachines(IList<IKinematicMachineReference> machineReferences, IDictionary<string, SearchableListItemAdapter> parentCache)
        {
            // Sorting by display name makes machines appear alphabetically within each directory.
            var references = machineReferences.OrderBy(m => m.DisplayName).ToList();

            var directoryCache = GetDirectories(references);

            foreach (var reference in references)
            {
                var path = GetPath(reference);
                var machineAdapter = new SearchableMachineItemAdapter(reference);

                SearchableDirectoryItemAdapter searchableDirectoryAdapter;
                // A machine with an empty path gets no directory and is left out of the tree.
                if (!string.IsNullOrEmpty(path) && directoryCache.TryGetValue(path, out searchableDirectoryAdapter) && searchableDirectoryAdapter != null)
                {
                    var directory = searchableDirectoryAdapter;
                    directory.Children.Add(machineAdapter);
                }
            }

            // Return First level
            return directoryCache.Values.Where(adapter => adapter.Parent == null);
        }

        private static Dictionary<string, SearchableDirectoryItemAdapter> GetDirectories(IEnumerable<IKinematicMachineReference> references)
        {
            var pathes = new List<string>();

            foreach (var reference in references)
            {
                var path = GetPath(reference);
                // Adds the path and each of its ancestors. For example, "A\B\C" adds "A\B\C", then
                // "A\B", then "A".
                while (!string.IsNullOrEmpty(path))
                {
                    pathes.Add(path);
                    path = Path.GetDirectoryName(path);
                }
            }

            // Sorting by the number of backslashes puts parents before their children, and "Other"
            // is put last. GroupBy then removes duplicates but keeps that order.
            pathes = pathes
                .OrderBy(d => d == "Other" ? 99 : d.Count(s => s == '\\'))
                .GroupBy(r => r)
                .Select(g => g.Key)
                .ToList();

            var directoryCache = new Dictionary<string, SearchableDirectoryItemAdapter>();
            foreach (var path in pathes)
            {
                var parentPath = Path.GetDirectoryName(path);
                var searchableDirectoryAdapter = new SearchableDirectoryItemAdapter(Path.GetFileName(path));

                if (!directoryCache.ContainsKey(path))
                {
                    directoryCache.Add(path, searchableDirectoryAdapter);

                    SearchableDirectoryItemAdapter searchableDirectoryParentAdapter;
                    // Because parents were added earlier in the sort order, the parent's adapter
                    // is already in the cache when its child is linked.
                    if (!string.IsNullOrEmpty(parentPath) && directoryCache.TryGetValue(parentPath, out searchableDirectoryParentAdapter))
                    {
                        searchableDirectoryParentAdapter.Children.Add(searchableDirectoryAdapter);
                        searchableDirectoryAdapter.Parent = searchableDirectoryParentAdapter;
                    }
                }
            }

            return directoryCache;
        }

        private static string GetPath(IKinematicMachineReference reference)
        {
            var pathElements = new List<string>();

            var productInformation = reference.ProductInformation;
            if (productInformation != null)
            {
                // Only the product path is used. A product whose Path is null or empty gives an
                // empty result, so the machine is not placed in the tree.
                pathElements.Add(productInformation.Path);
            }

            if (!pathElements.Any())
            {
                // Machines without product information are grouped under "Other".
                pathElements.Add("Other");
            }

            return string.Join("\\", pathElements);
        }

        private static bool FilterItems(SearchableListItemAdapter adapter, Func<SearchableListItemAdapter, bool> filterFunction)
        {
            var machineAdapter = adapter as SearchableMachineItemAdapter;
            if (machineAdapter != null)
            {
                return SetExpandedAndVisibleForFilter(adapter, filterFunction(adapter));
            }

            var directoryAdapter = adapter as SearchableDirectoryItemAdapter;
            if (directoryAdapter != null)
            {
                // ToList makes every child get filtered before Any can stop early, so each child's
                // visibility is set. A directory matches if any descendant machine matches.
                var isMatch = directoryAdapter.Children.Select(a => FilterItems(a, filterFunction)).ToList().Any(b => b);
                return SetExpandedAndVisibleForFilter(adapter, isMatch);
            }

            // Other adapter types are left untouched and count as no match.
            return false;
        }

        private static bool SetExpandedAndVisibleForFilter(SearchableListItemAdapter adapter, bool condition)
        {
            if (condition)
            {
                adapter.IsExpanded = true;
                adapter.IsVisible = true;

                return true;
            }

            // Hiding leaves IsExpanded as it was. Only a match sets both flags.
            adapter.IsVisible = false;
            return false;
        }
    }
}
