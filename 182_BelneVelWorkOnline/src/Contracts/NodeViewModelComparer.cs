using System.Collections.Generic;
using BelneVel.WorkOnline.ViewModel;

namespace BelneVel.WorkOnline.Contracts
{
    /// <summary>
    /// The comparer is used to sort NodeViewModel objects based on the corresponding IRepositoryItem. The directories come first and
    /// subsequently the files. In each group the items are sorted naturally.
    /// </summary>
    public class NodeViewModelComparer : INodeViewModelComparer
    {
        #region IComparer<NodeViewModel> Members

        /// <summary>Compares the specified first item.</summary>
        /// <param name="x">The first item.</param>
        /// <param name="y">The second item.</param>
        /// <returns>
        /// A signed integer that indicates the relative values of the first and second arguments:
        /// 
        ///  Less than 0 - The first argument is less than the second argument.
        /// 
        ///  0 - The first argument equals the second argument.
        /// 
        ///  Greater than zero - The first argument is greater than the second
        ///     argument.
        /// </returns>
        public virtual int Compare(NodeViewModel x, NodeViewModel y)
        {
            // Directories always sort before files. Two nodes of the same kind, or any other node
            // types, fall through to a case-insensitive natural compare of display names.
            if (x is FileViewModel && y is DirectoryViewModel)
            {
                return 1;
            }

            if (x is DirectoryViewModel && y is FileViewModel)
            {
                return -1;
            }

            return NaturalSortComparer.Compare(x.DisplayName, y.DisplayName, caseInsensitive: true);
        }

        #endregion

        #region INodeViewModelComparer Members

        /// <summary>
        /// Gets the insert position for the specified node depending on the sorting algorithm of the comparer
        /// and the given working list.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="workingList">The working list.</param>
        /// <returns>The position.</returns>
        public virtual int GetPosition(NodeViewModel node, IList<NodeViewModel> workingList)
        {
            // Expects workingList already sorted by this comparer. Returns the index of the first
            // entry that sorts after node, so a node equal to existing entries goes after them; an
            // empty list gives 0.
            bool nodeIsDirectory = node is DirectoryViewModel;

            for (int i = 0; i < workingList.Count; i++)
            {
                NodeViewModel nodeInList = workingList[i];

                // For a directory, the first file ends the directory group, whatever the names
                // would say.
                if (nodeIsDirectory && nodeInList is FileViewModel)
                {
                    // File items are the last ones.
                    return i;
                }

                if (this.Compare(node, nodeInList) < 0)
                {
                    return i;
                }
            }

            return workingList.Count;
        }

        #endregion
    }
}
