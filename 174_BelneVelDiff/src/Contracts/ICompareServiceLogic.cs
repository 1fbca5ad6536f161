using BelneVel.Diff.DataContracts;

namespace BelneVel.Diff.Contracts
{
    /// <summary>
    /// Interface for a comparison and merge operation.
    /// </summary>
    public interface ICompareServiceLogic
    {
        /// <summary>
        /// Gets the default comparer.
        /// </summary>
        /// <value>
        /// The default comparer.
        /// </value>
        IComparer? DefaultComparer { get; }

        /// <summary>
        /// Gets the default merger.
        /// </summary>
        /// <value>
        /// The default merger.
        /// </value>
        IMerger? DefaultMerger { get; }

        /// <summary>
        /// Compares the specified actual with the specified compare.
        /// </summary>
        /// <param name="actual">The actual value.</param>
        /// <param name="compare">The compared value.</param>
        /// <param name="parentResult">The parent result.</param>
        /// <param name="displayName">The display name.</param>
        /// <returns>The comparison result.</returns>
        ComparisonResult Compare(object actual, object compare, IComparisonResult? parentResult = null, string? displayName = null);

        /// <summary>
        /// Merges the specified comparison result.
        /// </summary>
        /// <param name="comparisonResult">The comparison result.</param>
        /// <param name="parentResult">The parent merge result.</param>
        /// <returns>The merge result.</returns>
        MergeResult Merge(IComparisonResult comparisonResult, MergeResult? parentResult = null);
    }
}
