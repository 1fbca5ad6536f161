namespace BelneVel.FieldbusMerge.Interfaces
{
    /// <summary>
    ///     A service for merging connections
    /// </summary>
    public interface IConnectionMergeService : IMergeService
    {
        /// <summary>
        ///     Check if there is a list of differences
        /// </summary>
        /// <param name="source">The source</param>
        /// <param name="target">The target</param>
        /// <returns>true if there is a list of differences</returns>
        bool HasAnyInformation(IActiveDtmTreeNode source, IActiveDtmTreeNode target);
    }
}
