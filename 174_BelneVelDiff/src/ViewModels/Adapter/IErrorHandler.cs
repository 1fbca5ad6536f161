namespace BelneVel.Diff.ViewModels.Adapter
{
    /// <summary>
    /// The interface for a errorhandler.
    /// </summary>
    public interface IErrorHandler
    {
        /// <summary>
        /// Gets the merge errors.
        /// </summary>
        /// <returns>A string with the errors.</returns>
        string GetMergeErrors();
        /// <summary>
        /// Gets the merge warnings.
        /// </summary>
        /// <returns>A string with the warnings.</returns>
        string GetMergeWarnings();
    }
}
