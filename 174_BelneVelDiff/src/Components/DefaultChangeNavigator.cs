using System;
using BelneVel.Controls.TreeList;
using BelneVel.Diff.DataContracts;

namespace BelneVel.Diff.Components
    {
    /// <summary>
    ///     Implements methods checking the existence of next and previous differences, and provides methods for navigating to
    ///     the next and
    ///     previous differences, based on <see cref="TreeNode">TreeNodes</see> and the content they represent.
    /// </summary>
    public class DefaultChangeNavigator : IChangeNavigator
        {
        #region implementation of IChangeNavigator

        /// <summary>
        ///     Checks if the selection can be navigated to next difference, based on the currently selected node of the tree list.
        /// </summary>
        /// <param name="selectedTreeListNode">A node of a tree list.</param>
        /// <returns>True if there are differences left, false otherwise.</returns>
        public bool CheckForNextChange(TreeNode selectedTreeListNode)
            {
            // A node whose Tag is not INavigationSupport ends the check with false.
            var adapber = selectedTreeListNode.Tag as INavigationSupport;
            if (adapber == null)
                {
                return false;
                }

            // Changes below the selected node count as a next change even while it is collapsed.
            if (adapber.ChildrenHaveChanges)
                {
                return true;
                }

            // look for a difference in upcoming nodes, after the node of the list box's selected item
            var currentIterator = selectedTreeListNode.NextVisibleNode;
            // Only visible nodes are walked, so changes inside a collapsed node are found through
            // HasAnyChanges on that node itself. The first node without an adapter stops the scan.
            while (currentIterator != null)
                {
                adapber = currentIterator.Tag as INavigationSupport;
                if (adapber == null)
                    {
                    break;
                    }

                if (adapber.HasAnyChanges())
                    {
                    return true;
                    }

                currentIterator = currentIterator.NextVisibleNode;
                }
            return false;
            }

        /// <summary>
        ///     Checks if the selection can be navigated to previous difference, based on the currently selected node of the tree
        ///     list.
        /// </summary>
        /// <param name="selectedTreeListNode">A node of a tree list.</param>
        /// <returns>True if there are differences left, false otherwise.</returns>
        public bool CheckForPreviousChange(TreeNode selectedTreeListNode)
            {
            // if there is no previous node, the can't be a previous difference
            var currentIterator = selectedTreeListNode.PreviousNode ?? selectedTreeListNode.Parent;
            if (currentIterator == null)
                {
                return false;
                }

            // look for a difference in upcoming nodes, after the node of the list box's selected item, but in reverse order
            while (currentIterator != null)
                {
                var parent = currentIterator.Parent;
                var adapter = currentIterator.Tag as INavigationSupport;
                if (adapter == null)
                    {
                    return false;
                    }

                // A node with its own changes counts as a previous change.
                if (adapter.HasChanges)
                    {
                    return true;
                    }

                // Child changes count only below the root level and not for the selected node's
                // parent, because that parent's children include the selected node itself.
                if (currentIterator.Level > 0 && currentIterator != parent && currentIterator != selectedTreeListNode.Parent &&
                    adapter.ChildrenHaveChanges)
                    {
                    return true;
                    }

                // Moves to the previous sibling, else up to the parent. It never descends into a
                // sibling's children, so those count only through ChildrenHaveChanges.
                currentIterator = currentIterator.PreviousNode ?? currentIterator.Parent;
                }

            return false;
            }

        /// <summary>
        ///     Does the navigation to the next difference. Expands nodes on the go, if necessary.
        /// </summary>
        /// <param name="treeList">A tree control.</param>
        /// <param name="selectedTreeListNode">A tree control node.</param>
        public void NavigateToNext(TreeList treeList, TreeNode selectedTreeListNode)
            {
            // this iterates through each node of the tree list, beginning after the currently selected node
            var selectedTreeNode = GetNextChangedNode(selectedTreeListNode);
            if (selectedTreeNode == null)
                {
                return;
                }

            treeList.SelectedItem = selectedTreeNode;
            treeList.ScrollIntoView(selectedTreeNode);
            // Scrolling to the following node as well keeps one line below the selection in view.
            treeList.ScrollIntoView(selectedTreeNode.NextVisibleNode);
            treeList.FocusNode(selectedTreeNode);
            }

        /// <summary>
        ///     Does the navigation to the previous difference. Expands nodes on the go, if necessary.
        /// </summary>
        /// <param name="treeList">A tree control.</param>
        /// <param name="selectedTreeListNode">A tree control node.</param>
        public void NavigateToPrevious(TreeList treeList, TreeNode selectedTreeListNode)
            {
            // this iterates through each node of the tree list, beginning before the currently selected node
            var selectedTreeNode = GetPreviousChangedNode(selectedTreeListNode);
            if (selectedTreeNode == null)
                {
                return;
                }

            treeList.SelectedItem = selectedTreeNode;
            treeList.ScrollIntoView(selectedTreeNode);
            treeList.ScrollIntoView(selectedTreeNode.NextVisibleNode);
            treeList.FocusNode(selectedTreeNode);
            }
        #endregion

        #region private methods

        /// <summary>
        /// Walks forward in visible order, excluding the start node. Returns the first node with
        /// its own changes, or null at the end or at a node without an adapter.
        /// </summary>
        internal static TreeNode GetNextChangedNode(TreeNode selectedTreeListNode)
            {
            if (selectedTreeListNode == null)
                {
                return null;
                }

            var currentIterator = selectedTreeListNode;

            while (true)
                {
                var adapter = currentIterator.Tag as INavigationSupport;
                if (adapter == null)
                    {
                    return null;
                    }

                // Expanding before stepping to NextVisibleNode is what lets the walk enter changed
                // subtrees. Without it, their children stay invisible and are skipped.
                if (adapter.HasAnyChanges() && !currentIterator.IsExpanded)
                    {
                    currentIterator.IsExpanded = true;
                    }

                currentIterator = currentIterator.NextVisibleNode;
                if (currentIterator == null)
                    {
                    break;
                    }

                adapter = currentIterator.Tag as INavigationSupport;
                if (adapter == null)
                    {
                    break;
                    }

                if (!adapter.HasChanges)
                    {
                    continue;
                    }

                return currentIterator;
                }

            return null;
            }

        /// <summary>
        /// Walks backward: to the deepest last descendant of the previous sibling, else to the
        /// parent. Returns the first node with its own changes after expanding its ancestors.
        /// </summary>
        internal static TreeNode GetPreviousChangedNode(TreeNode selectedTreeListNode)
            {
            //Parameter-Check
            if (selectedTreeListNode == null)
                {
                return null;
                }

            //Initialisierung
            var currentIterator = selectedTreeListNode;

            while (true) //Schleife, bis erster CompareNode mit Changes gefunden wurde
                {
                var adapter = currentIterator.Tag as INavigationSupport;
                if (adapter == null)
                    {
                    return null;
                    }

                if (adapter.HasAnyChanges() && !currentIterator.IsExpanded)
                    {
                    currentIterator.IsExpanded = true;
                    }

                if (currentIterator.PreviousNode != null) //Prüfung des Elters, falls es keinen PreviousNode gibt...
                    {
                    currentIterator = GetPreviousLastLeafNode(currentIterator); //gehe zu letztem sichtbaren Knoten (expand all)
                    }
                else
                    {
                    currentIterator = currentIterator.Parent;
                    }

                if (currentIterator == null) //Prüfung, ob Element gefunden wurde
                    {
                    break;
                    }

                adapter = currentIterator.Tag as INavigationSupport;
                if (adapter == null) //Prüfung, ob Node ein Compare Result ist
                    {
                    break;
                    }

                if (!adapter.HasChanges) //Prüfung, ob Node Changes hat
                    {
                    continue;
                    }

                //Wenn gefunden -> alle Parents aufklappen den ersten und return this
                ExpandParentNodes(currentIterator);
                return currentIterator;
                }
            return null;
            }

        private static void ExpandParentNodes(TreeNode currentIterator)
            {
            // Stops at the first ancestor that is already expanded, and ancestors above it are
            // left as they are.
            for (var parentNode = currentIterator.Parent; parentNode != null && parentNode.Level >= 0 && !parentNode.IsExpanded;
                parentNode = parentNode.Parent)
                {
                parentNode.IsExpanded = true;
                }
            }

        /// <summary>
        /// Caller must ensure PreviousNode is not null. Unlike the other methods, a Tag without an
        /// adapter throws here instead of returning null.
        /// </summary>
        private static TreeNode GetPreviousLastLeafNode(TreeNode currentIterator)
            {
            //Initialisierung
            currentIterator = currentIterator.PreviousNode;
            var adapter = currentIterator.Tag as INavigationSupport;
            if (adapter == null)
                {
                throw new InvalidOperationException("tag of the treenode is not a Comparison Result Adapter Base");
                }

            // Expands only nodes never expanded before that have changes. A node collapsed after
            // an earlier expansion stays collapsed.
            if (!currentIterator.IsExpandedOnce && adapter.HasAnyChanges())
                {
                currentIterator.IsExpanded = true;
                }


            // Descends through Nodes whether or not they are expanded, so the result can be a
            // hidden node.
            while (currentIterator.Nodes.Count > 0)
                {
                currentIterator = currentIterator.Nodes[currentIterator.Nodes.Count - 1];
                adapter = currentIterator.Tag as INavigationSupport;
                if (adapter == null)
                    {
                    throw new InvalidOperationException("tag of the treenode is not a Comparison Result Adapter Base");
                    }

                if (!currentIterator.IsExpandedOnce && adapter.HasAnyChanges())
                    {
                    currentIterator.IsExpanded = true;
                    }
                }
            return currentIterator;
            }
        #endregion
        }
    }
