namespace BelneVel.Merge
{
    /// <summary>
    /// Replaces the default title and subtitle of the merge dialog.
    /// </summary>
    public interface IMergeDialogHeaderOverride
    {
        /// <summary>
        /// Gets the title which will be displayed instead of default title. 
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Gets the description which will be displayed instead of default description.
        /// </summary>
        string SubTitle { get; }
    }
}
