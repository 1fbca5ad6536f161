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

        /// <summary>A controller type part of a configuration name, e.g. "_KSS" in "Motion_KSS_8.6.0".</summary>
        public const string ContainingKssOrVssControllerTypePattern = @"[_\s]*\(?(KSS|VSS)\)?";

        /// <summary>A version part of a configuration name, e.g. "_8.6.0".</summary>
        public const string ContainingVersionPattern = @"[_\s]*\(?\d+\.\d+(\.\d+)*\)?";
    }
}
