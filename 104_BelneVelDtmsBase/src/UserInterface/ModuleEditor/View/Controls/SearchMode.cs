namespace BelneVel.Dtms.Base.UserInterface.ModuleEditor.View.Controls
{
    /// <summary>
    /// Specifies the search mode.
    /// </summary>
    public enum SearchMode
    {
        /// <summary>
        /// Updates the search result immediately while typing in the search text box.
        /// </summary>
        Instant,

        /// <summary>
        /// Updates the search result after a delay (default=200ms) while typing in the search text box.
        /// </summary>
        Delayed
    }
}
