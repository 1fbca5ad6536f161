using JetBrains.Annotations;
using BelneVel.ProjectMerge.MergeHelpers.TreeNodes;
using System;




namespace BelneVel.ProjectMerge.Utilities.Extensions
{
    /// <summary>
    /// These extensions reject null with ArgumentNullException. The null-tolerant wrappers in
    /// MergeProjectChangeNavigatorHelpers should be used when the node may be null.
    /// </summary>
    internal static class MergeTreeBaseNodeExtensions
    {
        #region Internal Methods

        /// <summary>
        /// MergeTreeBaseNode children have any changes.
        /// </summary>
        /// <param name="mergeTreeBaseNode">The merge tree base node.</param>
        /// <returns><value>True</value> if MergeTreeBaseNode has any changes; otherwise <value>False</value>.</returns>
        internal static bool ChildrenHaveChanges([NotNull]this MergeTreeBaseNode mergeTreeBaseNode)
        {
            if (mergeTreeBaseNode == null)
            {
                throw new ArgumentNullException("mergeTreeBaseNode");
            }

            // Children count as changed only while the node's check box is enabled, so a disabled
            // branch reports no child changes.
            return mergeTreeBaseNode.HasChildren(null) && mergeTreeBaseNode.CheckBoxIsEnabled;
        }

        /// <summary>
        /// Merge Tree base node has any changes.
        /// </summary>
        /// <param name="mergeTreeBaseNode">The merge tree base node.</param>
        /// <returns><value>True</value> if MergeTreeBaseNode has any changes; otherwise <value>False</value>.</returns>
        internal static bool HasAnyChanges([NotNull]this MergeTreeBaseNode mergeTreeBaseNode)
        {
            if (mergeTreeBaseNode == null)
            {
                throw new ArgumentNullException("mergeTreeBaseNode");
            }

            // HasChanges is checked first, so ChildrenHaveChanges runs only when the node itself
            // has no changes.
            return mergeTreeBaseNode.HasChanges() ||
                mergeTreeBaseNode.ChildrenHaveChanges();
        }

        #endregion
    }
}
