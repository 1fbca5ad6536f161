namespace BelneVel.Diff.DataContracts
{
    /// <summary>
    /// Determines the navigation direction to a change within the diff result tree.
    /// </summary>
    public enum NavigateChangeDirection
    {
        /// <summary>
        /// Forward to the next change.
        /// </summary>
        Next,

        /// <summary>
        /// Backward to the previous change.
        /// </summary>
        Previous
    }
}
