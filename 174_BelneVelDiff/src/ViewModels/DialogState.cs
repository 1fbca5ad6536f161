namespace BelneVel.Diff.ViewModels
{
    /// <summary>
    /// The dialog states.
    /// </summary>
    public enum DialogState
    {
        /// <summary>
        /// State of Selection page.
        /// </summary>
        Selection,
        /// <summary>
        /// State of Comparison page.
        /// </summary>
        Compare,
        /// <summary>
        /// State of merge page.
        /// </summary>
        Merge
    }
}
