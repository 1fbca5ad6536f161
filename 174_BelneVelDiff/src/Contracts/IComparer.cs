using BelneVel.Diff.DataContracts;

namespace BelneVel.Diff.Contracts
{
    /// <summary>
    /// The interface of an comparer.
    /// </summary>
    public interface IComparer
    {
        /// <summary>
        /// Compares the two given objects.
        /// </summary>
        /// <param name="actual">The actual object.</param>
        /// <param name="compare">The object to compare actual with.</param>
        /// <param name="parentResult">The parent comparison result.</param>
        /// <param name="displayName">The display name.</param>
        /// <param name="compareOptions">Options for comparing the objects</param>
        /// <returns>The comparison result.</returns>
        ComparisonResult Compare(object? actual, object? compare, IComparisonResult parentResult,
            string? displayName, CompareOptions compareOptions);
    }
}
