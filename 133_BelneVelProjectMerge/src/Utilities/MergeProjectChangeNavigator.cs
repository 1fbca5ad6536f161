/*
 * Finds and moves to the next or previous changed row in a merge tree list, where each row's Tag
 * is either a merge tree node or a comparison result adapter. The two Check methods only answer
 * whether a move would find anything. The two Navigate methods call GetNextChangedNode or
 * GetPreviousChangedNode, then select, scroll to and focus the node they return. Both search walks
 * expand each node they leave, so its children join the visible order and the walk can step down
 * into them. The class keeps no state; all change tests and expansion go through
 * MergeProjectChangeNavigatorHelpers.
 */
namespace BelneVel.ProjectMerge.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using JetBrains.Annotations;

    using BelneVel.Controls.TreeList;
    using BelneVel.Diff.DataContracts;
    using BelneVel.Diff.ViewModels.Adapter;
    using BelneVel.ProjectMerge.MergeHelpers.TreeNodes;
    using BelneVel.ProjectMerge.Utilities.Extensions;
    using BelneVel.ProjectMerge.Utilities.Helpers;

    /// <summary>
    /// Navigator for changed nodes from one to another
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed. Suppression is OK here.")]
    public class MergeProjectChangeNavigator : IChangeNavigator
    {
        /// <summary>
        /// Checks if an change occur.
        /// </summary>
        /// <param name="selectedTreeListNode">The selected tree list node.</param>
        /// <returns>A value indicating if a change occur</returns>
        public bool CheckForNextChange([NotNull] TreeNode selectedTreeListNode)
        {
            // A null node throws here, while GetNextChangedNode and GetPreviousChangedNode just
            // return null for it.
            if (selectedTreeListNode == null)
            {
                throw new ArgumentNullException("selectedTreeListNode");
            }

            // A Tag may be either kind or neither; a failed cast leaves that variable null and its
            // test below is skipped.
            var mergeTreeBaseNode = selectedTreeListNode.Tag as MergeTreeBaseNode;
            var comparisonAdapter = selectedTreeListNode.Tag as ComparisonResultAdapterBase;

            // Changed children of the selected node count even while it is collapsed, because the
            // next-change walk expands the node before stepping forward.
            if (mergeTreeBaseNode != null && mergeTreeBaseNode.ChildrenHaveChanges())
            {
                return true;
            }

            // For an adapter, changed children only count when it can be expanded, since otherwise
            // the walk cannot reach them.
            if (comparisonAdapter != null && comparisonAdapter.ChildrenHaveChanges && comparisonAdapter.IsExpandable)
            {
                return true;
            }

            // Scans forward through the rows currently visible; a changed row hidden under a
            // collapsed node later on is caught only if the helper's any-changes test on its
            // ancestor reports it.
            for (var treeNode = selectedTreeListNode.NextVisibleNode; treeNode != null; treeNode = treeNode.NextVisibleNode)
            {
                mergeTreeBaseNode = treeNode.Tag as MergeTreeBaseNode;
                comparisonAdapter = treeNode.Tag as ComparisonResultAdapterBase;

                if (MergeProjectChangeNavigatorHelpers.MergeTreeBaseNodeHasAnyChanges(mergeTreeBaseNode)
                    || MergeProjectChangeNavigatorHelpers.ComparisonResultAdapterBaseHasAnyChanges(comparisonAdapter))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if a previous change exist.
        /// </summary>
        /// <param name="selectedTreeListNode">The selected tree list node.</param>
        /// <returns>A value indicating if a change occur</returns>
        public bool CheckForPreviousChange([NotNull] TreeNode selectedTreeListNode)
        {
            if (selectedTreeListNode == null)
            {
                throw new ArgumentNullException("selectedTreeListNode");
            }

            // Walks backward the same way GetPreviousChangedNode does: the previous sibling when
            // there is one, otherwise the parent, until the root has been passed.
            var treeNode = selectedTreeListNode.PreviousNode ?? selectedTreeListNode.Parent;
            while (treeNode != null)
            {
                var parent = treeNode.Parent;

                var mergeTreeBaseNode = treeNode.Tag as MergeTreeBaseNode;
                var comparisonAdapter = treeNode.Tag as ComparisonResultAdapterBase;

                // The merge-node test also receives the selected node's parent, so it can judge a
                // candidate's changes relative to where the selection sits.
                if (MergeProjectChangeNavigatorHelpers.MergeTreeBaseNodeHasLowerLevelChanges(mergeTreeBaseNode, treeNode, parent, selectedTreeListNode.Parent)
                    || MergeProjectChangeNavigatorHelpers.ComparisonResultAdapterBaseHasLowerLevelChanges(comparisonAdapter, treeNode, parent))
                {
                    return true;
                }

                treeNode = treeNode.PreviousNode ?? treeNode.Parent;
            }

            return false;
        }

        /// <summary>
        /// Navigates to next node.
        /// </summary>
        /// <param name="treeList">The tree list.</param>
        /// <param name="selectedTreeListNode">The selected tree list node.</param>
        public void NavigateToNext([NotNull] TreeList treeList, TreeNode selectedTreeListNode)
        {
            if (treeList == null)
            {
                throw new ArgumentNullException("treeList");
            }

            // A null selection yields a null result here, so the method then does nothing.
            var nextNode = GetNextChangedNode(selectedTreeListNode);
            if (nextNode == null)
            {
                return;
            }

            treeList.SelectedItem = nextNode;
            treeList.ScrollIntoView(nextNode);
            // Scrolling to the row after the found node as well brings that row into view along
            // with it.
            treeList.ScrollIntoView(nextNode.NextVisibleNode);
            treeList.FocusNode(nextNode);
        }

        /// <summary>
        /// Navigates to previous node.
        /// </summary>
        /// <param name="treeList">The tree list.</param>
        /// <param name="selectedTreeListNode">The selected tree list node.</param>
        public void NavigateToPrevious([NotNull] TreeList treeList, TreeNode selectedTreeListNode)
        {
            if (treeList == null)
            {
                throw new ArgumentNullException("treeList");
            }

            // As with NavigateToNext, a null selection or no earlier change leaves the selection
            // unchanged.
            var previousNode = GetPreviousChangedNode(selectedTreeListNode);
            if (previousNode == null)
            {
                return;
            }

            treeList.SelectedItem = previousNode;
            treeList.ScrollIntoView(previousNode);
            treeList.ScrollIntoView(previousNode.NextVisibleNode);
            treeList.FocusNode(previousNode);
        }

        /// <summary>
        /// Example: with the selection on a collapsed unchanged folder whose second child is
        /// changed, the first pass expands the folder, NextVisibleNode gives its first child, the
        /// second pass expands that child if it has one and moves to the next visible row, and so
        /// on until the changed child is returned.
        /// </summary>
        internal static TreeNode GetNextChangedNode(TreeNode selectedTreeListNode)
        {
            if (selectedTreeListNode == null)
            {
                return null;
            }

            var treeNode = selectedTreeListNode;
            while (true)
            {
                var mergeTreeBaseNode = treeNode.Tag as MergeTreeBaseNode;
                var comparisonAdapter = treeNode.Tag as ComparisonResultAdapterBase;

                // Expanding before the move is what makes NextVisibleNode descend into children
                // instead of skipping past them.
                if (mergeTreeBaseNode != null)
                {
                    MergeProjectChangeNavigatorHelpers.ExpandMergeTreeBaseNode(mergeTreeBaseNode, treeNode);
                }

                if (comparisonAdapter != null)
                {
                    MergeProjectChangeNavigatorHelpers.ExpandComparisonResultAdapterBase(comparisonAdapter, treeNode);
                }

                // Reaching the end of the visible rows ends the loop, so the infinite loop always
                // stops on a finite tree.
                treeNode = treeNode.NextVisibleNode;
                if (treeNode == null)
                {
                    return null;
                }

                mergeTreeBaseNode = treeNode.Tag as MergeTreeBaseNode;
                comparisonAdapter = treeNode.Tag as ComparisonResultAdapterBase;

                // The starting node itself is never tested; only nodes reached after at least one
                // step can be returned.
                if (MergeProjectChangeNavigatorHelpers.MergeTreeBaseNodeHasChanges(mergeTreeBaseNode)
                    || MergeProjectChangeNavigatorHelpers.ComparisonResultAdapterBaseHasChanges(comparisonAdapter))
                {
                    return treeNode;
                }
            }
        }

        /// <summary>
        /// Mirrors GetNextChangedNode, but steps backward and, on a match, expands the ancestors so
        /// the found node is visible.
        /// </summary>
        internal static TreeNode GetPreviousChangedNode(TreeNode selectedTreeListNode)
        {
            if (selectedTreeListNode == null)
            {
                return null;
            }

            var treeNode = selectedTreeListNode;
            while (true)
            {
                var mergeTreeBaseNode = treeNode.Tag as MergeTreeBaseNode;
                var comparisonAdapter = treeNode.Tag as ComparisonResultAdapterBase;

                if (mergeTreeBaseNode != null)
                {
                    MergeProjectChangeNavigatorHelpers.ExpandMergeTreeBaseNode(mergeTreeBaseNode, treeNode);
                }

                if (comparisonAdapter != null)
                {
                    MergeProjectChangeNavigatorHelpers.ExpandComparisonResultAdapterBase(comparisonAdapter, treeNode);
                }

                // With an earlier sibling, the step goes to the last leaf beneath that sibling, so
                // a backward walk visits deeper rows before their parents; with none it goes to
                // the parent.
                treeNode = treeNode.PreviousNode != null ? MergeProjectChangeNavigatorHelpers.GetPreviousLastLeafNode(treeNode) : treeNode.Parent;
                if (treeNode == null)
                {
                    return null;
                }

                mergeTreeBaseNode = treeNode.Tag as MergeTreeBaseNode;
                comparisonAdapter = treeNode.Tag as ComparisonResultAdapterBase;

                if (MergeProjectChangeNavigatorHelpers.MergeTreeBaseNodeHasChanges(mergeTreeBaseNode)
                    || MergeProjectChangeNavigatorHelpers.ComparisonResultAdapterBaseHasChanges(comparisonAdapter))
                {
                    // A node reached through GetPreviousLastLeafNode may sit under collapsed
                    // ancestors, so they are opened before it is returned for selection.
                    MergeProjectChangeNavigatorHelpers.ExpandParentNodes(treeNode);
                    return treeNode;
                }
            }
        }
    }
}
