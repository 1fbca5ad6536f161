namespace BelneVel.Diff.ViewModels.Adapter
{
    /// <summary>
    /// The interface for a comparison tree node.
    /// </summary>
    public interface IComparisonTreeNode
    {
        /// <summary>
        /// Refreshes this node optional recursive.
        /// </summary>
        /// <param name="recursive">if set to <c>true</c> [recursive].</param>
        void Refresh(bool recursive);
    }
}
