namespace BelneVel.CoreUtil.Logging
{
    /// <summary>
    /// Closing of a log bracket by the name callers of the earlier trace bracket use.
    /// </summary>
    public static class LogBracketExtensions
    {
        /// <summary>
        /// Closes the bracket (writes its end); the same as disposing it.
        /// </summary>
        public static void Close(this ILogBracket bracket)
        {
            bracket?.Dispose();
        }
    }
}
