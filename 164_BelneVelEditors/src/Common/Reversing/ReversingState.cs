namespace BelneVel.Editors.Common.Reversing
{
    /// <summary>
    /// Outcomes of a reversing as its callers name them.
    /// </summary>
    public static class ReversingState
    {
        /// <summary>
        /// The text was reversed: no reversing error was recorded.
        /// </summary>
        public const ReverseError Reversed = ReverseError.None;
    }
}
