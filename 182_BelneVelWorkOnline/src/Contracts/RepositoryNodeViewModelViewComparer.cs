using System.Collections.Generic;
using BelneVel.WorkOnline.ViewModel;

namespace BelneVel.WorkOnline.Contracts
{
    /// <summary>
    /// The comparer is used to sort TreeViewModel objects based on the corresponding file repository
    /// name. In one group the items are sorted naturally. This comparer is only used for a TreeViewModel that represents
    /// a repository.
    /// </summary>
    public class RepositoryNodeViewModelViewComparer : INodeViewModelComparer
    {
        #region IComparer<NodeViewModel> Members

        /// <summary>Compares the specified first item.</summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>Less than 0 if x is less than y. Equals 0 if x equals y. Greater than 0 if x is greater than y.</returns>
        public int Compare(NodeViewModel x, NodeViewModel y)
        {
            // There is no grouping of directories and files here. Only display names count,
            // ignoring case, with digit runs compared by value.
            return NaturalSortComparer.Compare(x.DisplayName, y.DisplayName, true);
        }

        #endregion

        #region INodeViewModelComparer Members

        /// <summary>
        /// Gets the insert position for the specified node depending on the sorting algorithm of the comparer
        /// and the given working node list.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="workingList">The working node list.</param>
        /// <returns>The position.</returns>
        public int GetPosition(NodeViewModel node, IList<NodeViewModel> workingList)
        {
            // Linear scan of a list assumed sorted by Compare. Equal names go after existing ones,
            // and an empty list gives 0.
            for (int i = 0; i < workingList.Count; i++)
            {
                NodeViewModel nodeInList = workingList[i];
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
