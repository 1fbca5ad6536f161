using BelneVel.Diff.DataContracts;

namespace BelneVel.Diff.Contracts
{
    /// <summary>
    /// The interface of the compare service.
    /// </summary>
    public interface ICompareService
    {
        /// <summary>
        /// Compares the specified actual with the specified compare with the given options.
        /// </summary>
        /// <param name="actual">The actual value.</param>
        /// <param name="compare">The compare value.</param>
        /// <param name="options">The options.</param>
        /// <returns>The comparison result.</returns>
        IComparisonResult Compare(object actual, object compare, CompareOptions options);
        /// <summary>
        /// Checks if two given objects has changes.
        /// </summary>
        /// <param name="actual">The actual object.</param>
        /// <param name="compare">The object to compare with.</param>
        /// <param name="options">The comparison options.</param>
        /// <param name="changeRecognizer">The change recognizer.</param>
        /// <returns>True if given objects has changes; otherwise false.</returns>
        bool HasChanges(object actual, object compare, CompareOptions options, IChangeRecognizer changeRecognizer);
        /// <summary>
        /// Merges the specified comparison result.
        /// </summary>
        /// <param name="comparisonResult">The comparison result.</param>
        /// <param name="options">The options.</param>
        /// <returns>The merge result.</returns>
        MergeResult Merge(IComparisonResult comparisonResult, MergeOptions options);
    }
}
