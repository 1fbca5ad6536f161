namespace BelneVel.Trace.Config.util
{
    /// <summary>
    /// Constants of the trace configuration.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// A controller version of three numbers, e.g. "8.6.3".
        /// </summary>
        public const string ExactMatchVersionPattern = @"^\d+\.\d+\.\d+$";

        /// <summary>
        /// Trigger parameter names whose value is a channel id (chosen from the module's channels).
        /// </summary>
        public static readonly string[] ChannelIDString = { "ChannelID", "Channel ID", "Channel" };
    }
}
