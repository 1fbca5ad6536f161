namespace BelneVel.CoreUtil.Logging
{
    /// <summary>
    /// Category names for <see cref="MessageLogger"/> and <see cref="DebugLogger"/> entries.
    /// </summary>
    public static class MessageCategory
    {
        public const string General = "General";
    }
}
