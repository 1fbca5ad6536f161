using BelneVel.Diff.DataContracts;

namespace BelneVel.Diff.Contracts
{
    /// <summary>
    /// The interface for a merger.
    /// </summary>
    public interface IMerger
    {
        /// <summary>
        /// Merges the given comparison result.
        /// </summary>
        /// <param name="comparisonResult">The comparison result.</param>
        /// <param name="parentResult">The parent merge result.</param>
        /// <param name="mergeOptions">The merge options.</param>
        /// <returns>The merge result.</returns>
        MergeResult Merge(IComparisonResult comparisonResult, MergeResult? parentResult, MergeOptions? mergeOptions);
    }
}
