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

        /// <summary>
        /// Whether section and key names of files opened from now on compare with case.
        /// </summary>
        public static bool CaseSensitive { get; set; }
    }
}
