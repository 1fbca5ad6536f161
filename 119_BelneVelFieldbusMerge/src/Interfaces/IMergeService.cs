namespace BelneVel.FieldbusMerge.Interfaces
{
    using Merge;

    /// <summary>
    ///     Provides a merger service for information of nodes
    /// </summary>
    public interface IMergeService
    {
        /// <summary>
        ///     Check if source and target equal information
        /// </summary>
        /// <param name="source">The source</param>
        /// <param name="target">The target</param>
        /// <returns>true if they have same information</returns>
        bool HasSameInformation(IActiveDtmTreeNode source, IActiveDtmTreeNode target);

        /// <summary>
        ///     Transport a action information source to target.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        /// <returns>
        ///     return true if the information have been transferred
        /// </returns>
        bool TransportInformation(MergeAction action, IActiveDtmTreeNode source, IActiveDtmTreeNode target);
    }
}
