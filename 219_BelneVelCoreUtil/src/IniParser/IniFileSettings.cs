namespace BelneVel.CoreUtil.IniParser
{
    /// <summary>
    /// Process-wide INI parser options.
    /// </summary>
    public static class IniFileSettings
    {
        /// <summary>
        /// The texts that start a comment line (default ";" and "#"); none makes every line content.
        /// </summary>
        public static string[] CommentChars { get; set; } = { ";", "#" };
    }
}
