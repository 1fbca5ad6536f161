namespace BelneVel.Controls.TextBox
{
    /// <summary>
    /// This enum contains all possibilities to set the search mode.
    /// Instant search begins to search instantly after every input.
    /// Delayed search starts the search after a determined benchmarktime is exceeded.
    /// </summary>
    public enum SearchMode
    {
        /// <summary>
        /// Search starts instantly after every input.
        /// </summary>
        Instant,

        /// <summary>
        /// Search starts the search after a determined benchmarktime is exceeded.
        /// </summary>
        Delayed
    }
}
