using System;
using BelneVel.Controls.TreeList;
using BelneVel.ProjectMerge.MergeHelpers.TreeNodes;
using BelneVel.ProjectMerge.Utilities.Extensions;
using BelneVel.Diff.ViewModels.Adapter;

namespace BelneVel.ProjectMerge.Utilities.Helpers
{
    /// <summary>
    /// Merge Project Change Navigator Helpers
    /// </summary>
    internal static class MergeProjectChangeNavigatorHelpers
    {
        #region Methods

        /// <summary>
        /// Comparision Result Adapters the base has any changes.
        /// </summary>
        /// <param name="comparisonResultAdapterBase">The archive compare result adapter.</param>
        /// <returns><value>True</value> if adapter has any changes; otherwise <value>False</value>.</returns>
        internal static bool ComparisonResultAdapterBaseHasAnyChanges(this ComparisonResultAdapterBase comparisonResultAdapterBase)
        {
            return comparisonResultAdapterBase != null && comparisonResultAdapterBase.HasAnyChanges();
        }

        /// <summary>
        /// Comparison Result Adapter base has changes.
        /// </summary>
        /// <param name="comparisonResultAdapterBase">The archive compare result adapter Base.</param>
        /// <returns><value>True</value> if adapter has changes; otherwise <value>False</value>.</returns>
        internal static bool ComparisonResultAdapterBaseHasChanges(this ComparisonResultAdapterBase comparisonResultAdapterBase)
        {
            return comparisonResultAdapterBase != null && comparisonResultAdapterBase.HasChanges;
        }

        /// <summary>
        /// This function sets IsChecked of Tree view control to "Indeterminate" (Blue Box) whether children of treeview control has any change.
        /// </summary>
        /// <param name="comparisonResultAdapterBase">archive Compare Result Adapter.</param>
        /// <param name="currentTreeNode">The current tree node.</param>
        /// <param name="directParent">The direct parent.</param>
        /// <returns><value>True</value> if archive compare result adapter has children changes; otherwise <value>False</value>.</returns>
        internal static bool ComparisonResultAdapterBaseHasLowerLevelChanges(
            ComparisonResultAdapterBase comparisonResultAdapterBase,
            TreeNode currentTreeNode,
            TreeNode directParent)
        {
            // A null adapter always counts as having no changes.
            if (comparisonResultAdapterBase != null)
            {
                // A change on the node itself counts at any depth, including the root and the
                // direct parent.
                if (comparisonResultAdapterBase.HasChanges)
                {
                    return true;
                }

                // Child changes count only below the root level and never for the direct parent.
                // This keeps the parent from being marked from its own children.
                if (currentTreeNode.Level > 0 && currentTreeNode != directParent
                    && comparisonResultAdapterBase.ChildrenHaveChanges)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This Function expands the current tree node 
        /// whether Archive Compare Result Adapter has changes and is expandable.
        /// </summary>
        /// <param name="comparisonResultAdapterBase">The Archive Compare Result Adapter Base.</param>
        /// <param name="currentTreeNode">current Tree view node.</param>
        internal static void ExpandComparisonResultAdapterBase(ComparisonResultAdapterBase comparisonResultAdapterBase, TreeNode currentTreeNode)
        {
            // Both conditions are needed. A node that is not expandable is never opened, even when
            // it or its children changed.
            if (comparisonResultAdapterBase.IsExpandable && 
                comparisonResultAdapterBase.HasAnyChanges())
            {
                currentTreeNode.IsExpanded = true;
            }
        }

        /// <summary>
        /// This Function expands the current tree node whether Merge Tree Base Node has any Changes.
        /// </summary>
        /// <param name="mergeTreeBaseNode">The merge tree base node.</param>
        /// <param name="currentTreeNode">current Tree view node.</param>
        internal static void ExpandMergeTreeBaseNode(MergeTreeBaseNode mergeTreeBaseNode, TreeNode currentTreeNode)
        {
            // Skipping nodes that are already expanded avoids setting IsExpanded again and firing
            // its change handling.
            if (mergeTreeBaseNode.HasAnyChanges() &&
                !currentTreeNode.IsExpanded)
            {
                currentTreeNode.IsExpanded = true;
            }
        }

        /// <summary>
        /// This function expands all parent nodes.
        /// </summary>
        /// <param name="currentTreeNode">Current Tree Node.</param>
        internal static void ExpandParentNodes(this TreeNode currentTreeNode)
        {
            // The walk goes up until there is no parent or the level becomes negative. Stopping at
            // a negative level leaves the invisible root's expansion unchanged.
            for (var parentNodes = currentTreeNode.Parent; parentNodes != null; parentNodes = parentNodes.Parent)
            {
                if (parentNodes.Level >= 0)
                {
                    parentNodes.IsExpanded = true;
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Gets the previous last leaf node.
        ///Note: This Function is used to get the last node as per the specified specification of Merge Project Change Navigator.
        /// </summary>
        /// <param name="currentTreeNode">Current tree node.</param>
        /// <returns>Last Leaf Node.</returns>
        internal static TreeNode GetPreviousLastLeafNode(this TreeNode currentTreeNode)
        {
            // Steps to the previous node first; the caller's node itself is never returned. This
            // assumes PreviousNode is not null, so calling it on the first node will fail.
            currentTreeNode = currentTreeNode.PreviousNode;
            var mergeTreeBaseNode = currentTreeNode.Tag as MergeTreeBaseNode;
            var archiveCompareResultAdapter = currentTreeNode.Tag as ComparisonResultAdapterBase;

            if (mergeTreeBaseNode != null)
            {
                // Only nodes never expanded before are opened automatically. A branch the user
                // expanded earlier, and may have collapsed, is left as it is.
                if (!currentTreeNode.IsExpandedOnce
                    && mergeTreeBaseNode.HasAnyChanges())
                {
                    currentTreeNode.IsExpanded = true;
                }
            }
            else if (archiveCompareResultAdapter != null)
            {
                ExpandComparisonResultAdapterBase(archiveCompareResultAdapter, currentTreeNode);
            }
            else
            {
                // Every node walked must carry one of the two known tag types. Any other tag stops
                // navigation with an exception.
                throw new InvalidOperationException(
                    "tag of the tree node is not a Comparison Result Adapter Base or Merge Tree Base Node");
            }

            // Expanding first loads the children. The loop then keeps descending to the last
            // child, which yields the deepest last leaf shown just before the starting node.
            while (currentTreeNode.Nodes.Count > 0)
            {
                currentTreeNode = currentTreeNode.Nodes[currentTreeNode.Nodes.Count - 1];
                mergeTreeBaseNode = currentTreeNode.Tag as MergeTreeBaseNode;
                archiveCompareResultAdapter = currentTreeNode.Tag as ComparisonResultAdapterBase;

                if (mergeTreeBaseNode != null)
                {
                    if (!currentTreeNode.IsExpandedOnce
                        && mergeTreeBaseNode.HasAnyChanges())
                    {
                        currentTreeNode.IsExpanded = true;
                    }
                }
                else if (archiveCompareResultAdapter != null)
                {
                    ExpandComparisonResultAdapterBase(archiveCompareResultAdapter, currentTreeNode);
                }
                else
                {
                    throw new InvalidOperationException(
                        "tag of the tree node is not a Comparison Result Adapter Base or Merge Tree Base Node");
                }
            }

            return currentTreeNode;
        }

        /// <summary>
        /// Merge Tree Base node has any changes.
        /// </summary>
        /// <param name="mergeTreeBaseNode">The merge tree base node.</param>
        /// <returns><value>True</value> if Merge Tree base node has any changes otherwise <value>False</value>.</returns>
        internal static bool MergeTreeBaseNodeHasAnyChanges(this MergeTreeBaseNode mergeTreeBaseNode)
        {
            return mergeTreeBaseNode != null && mergeTreeBaseNode.HasAnyChanges();
        }

        /// <summary>
        /// Merge Tree base node has changes
        /// </summary>
        /// <param name="mergeTreeBaseNode">The merge tree base node.</param>
        /// <returns><value>True</value> if Merge tree base node has changes otherwise <value>False</value>.</returns>
        internal static bool MergeTreeBaseNodeHasChanges(this MergeTreeBaseNode mergeTreeBaseNode)
        {
            return mergeTreeBaseNode != null && mergeTreeBaseNode.HasChanges();
        }

        /// <summary>
        /// This function sets the IsChecked of Tree view control to "Indeterminate" (Blue Box) whether children of treeview control has any changes.
        /// </summary>
        /// <param name="mergeTreeBaseNode">Merge Tree Base Node.</param>
        /// <param name="currentTreeNode">Current Tree Node.</param>
        /// <param name="directParent">The direct parent.</param>
        /// <param name="selectedTreeListNodeParent">The selected tree list node parent.</param>
        /// <returns><value>True</value> if merge tree base node has children changes; otherwise <value>False</value>.</returns>
        internal static bool MergeTreeBaseNodeHasLowerLevelChanges(
            MergeTreeBaseNode mergeTreeBaseNode,
            TreeNode currentTreeNode,
            TreeNode directParent,
            TreeNode selectedTreeListNodeParent)
        {
            // Same rule as the adapter variant. In addition, the parent of the selected tree-list
            // node is excluded from child-change marking.
            if (mergeTreeBaseNode != null)
            {
                if (mergeTreeBaseNode.HasChanges())
                {
                    return true;
                }

                if (currentTreeNode.Level > 0 && currentTreeNode != directParent &&
                    currentTreeNode != selectedTreeListNodeParent
                    && mergeTreeBaseNode.ChildrenHaveChanges())
                {
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
