namespace BelneVel.CoreUtil.Logging
{
    /// <summary>
    /// Names of the message groups (logging categories) the loggers write to.
    /// </summary>
    public static class MessageGroups
    {
        /// <summary>
        /// The general group, shown in the message window.
        /// </summary>
        public const string General = "General";
    }
}
