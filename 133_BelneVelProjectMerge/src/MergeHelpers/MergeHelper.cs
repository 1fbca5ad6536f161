using BelneVel.ProjectMerge.MergeHelpers.TreeNodes;

namespace BelneVel.ProjectMerge.MergeHelpers
{
    /// <summary>
    /// provides some methods helpful while merging
    /// </summary>
    internal class MergeHelper
    {
        /// <summary>
        /// determines wether this node has changes we are interested in while merging
        /// </summary>
        /// <param name="node">node we want to check</param>
        /// <returns>true, if node is to be merged, else false</returns>
        internal static bool ConsiderNodeForMerge(MergeTreeBaseNode node)
        {
            // The node must not be null, since its type is read directly.
            return ConsiderNodeForMerge(node.NodeType);
        }

        /// <summary>
        /// determines wether this node has changes we are interested in while merging
        /// </summary>
        /// <param name="changeType">change state of node to check</param>
        /// <returns>true, if node is to be merged, else false</returns>
        internal static bool ConsiderNodeForMerge(NodeChangeType changeType)
        {
            // Only Changed, Added and Deleted count; every other NodeChangeType value is left out
            // of the merge.
            return changeType == NodeChangeType.Changed || changeType == NodeChangeType.Added || changeType == NodeChangeType.Deleted;
        }
    }
}
