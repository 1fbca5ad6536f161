/*
 * Captures one log event with its local time, level, optional source and text, and renders it as a
 * single line that drops the source part when the source is null or empty.
 */
using System;
using System.Globalization;

namespace DraneZa.Logger
{
    /// <summary>
    /// One entry handed to every registered logger.
    /// </summary>
    public class LogEntry
    {
        public LogEntry(LogLevel logLevel, string source, string message)
        {
            // The time is taken at construction, so it records when the entry was created.
            Time = DateTime.Now;
            LogLevel = logLevel;
            Source = source;
            Message = message;
        }

        public DateTime Time { get; private set; }

        public LogLevel LogLevel { get; private set; }

        public string Source { get; private set; }

        public string Message { get; private set; }

        public override string ToString()
        {
            string time = Time.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            // Exception entries print a fixed word instead of the level's name.
            string level = LogLevel == LogLevel.LogException ? "exception" : LogLevel.GetName();
            return string.IsNullOrEmpty(Source)
                ? string.Format("{0} [{1}] {2}", time, level, Message)
                : string.Format("{0} [{1}] {2}: {3}", time, level, Source, Message);
        }
    }
}
