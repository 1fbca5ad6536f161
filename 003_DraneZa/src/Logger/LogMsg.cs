/*
 * Defines a fixed set of message templates, each pairing a level with a composite format string.
 * The private constructor limits the set to these static instances, and LogManager.LogMsg fills
 * their placeholders from its arguments.
 */
namespace DraneZa.Logger
{
    /// <summary>
    /// Predefined log messages: level and format text.
    /// </summary>
    public class LogMsg
    {
        public static readonly LogMsg EWrnLangManFileNotFound = new LogMsg(LogLevel.EWarn, "Language file '{0}' not found.");
        public static readonly LogMsg EWrnLangManInvalidKey = new LogMsg(LogLevel.EWarn, "Language list contains an invalid key.");
        public static readonly LogMsg EWrnLangTextInvalidKey = new LogMsg(LogLevel.EWarn, "Text entry with invalid key {0}.");
        /// <summary>
        /// Needs two arguments, {0} and {1}; passing fewer makes formatting throw.
        /// </summary>
        public static readonly LogMsg EWrnLangTextLangKeyError = new LogMsg(LogLevel.EWarn, "Text file language key {0} does not match language {1}.");

        private LogMsg(LogLevel level, string format)
        {
            Level = level;
            Format = format;
        }

        public LogLevel Level { get; private set; }

        public string Format { get; private set; }
    }
}
