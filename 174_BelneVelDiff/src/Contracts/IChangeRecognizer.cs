using BelneVel.Diff.DataContracts;

namespace BelneVel.Diff.Contracts
{
    /// <summary>
    /// The interface for the change recognizer.
    /// </summary>
    public interface IChangeRecognizer
    {
        /// <summary>
        /// Determines whether the specified comparison result has changes.
        /// </summary>
        /// <param name="comparisonResult">The comparison result to test for changes.</param>
        /// <returns>Boolean value that indicates whether the specified comparison result has changes.</returns>
        bool HasChanges(IComparisonResult comparisonResult);
    }
}
