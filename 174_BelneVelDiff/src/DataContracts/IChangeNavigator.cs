using BelneVel.Controls.TreeList;

namespace BelneVel.Diff.DataContracts
{
    /// <summary>
    /// The interface for a change navigator.
    /// </summary>
    public interface IChangeNavigator
    {
        /// <summary>
        /// Checks for next change.
        /// </summary>
        /// <param name="selectedTreeListNode">The selected tree list node.</param>
        /// <returns>True if there is a next change.</returns>
        bool CheckForNextChange(TreeNode selectedTreeListNode);

        /// <summary>
        /// Checks for previous change.
        /// </summary>
        /// <param name="selectedTreeListNode">The selected tree list node.</param>
        /// <returns>True if there is a previous change.</returns>
        bool CheckForPreviousChange(TreeNode selectedTreeListNode);

        /// <summary>
        /// Navigates to the next change.
        /// </summary>
        /// <param name="treeList">The tree list.</param>
        /// <param name="selectedTreeListNode">The selected tree list node.</param>
        void NavigateToNext(TreeList treeList, TreeNode selectedTreeListNode);

        /// <summary>
        /// Navigates to the previous change.
        /// </summary>
        /// <param name="treeList">The tree list.</param>
        /// <param name="selectedTreeListNode">The selected tree list node.</param>
        void NavigateToPrevious(TreeList treeList, TreeNode selectedTreeListNode);
    }
}
