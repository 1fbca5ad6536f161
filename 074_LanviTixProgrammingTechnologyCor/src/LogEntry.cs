using System.Text;
using Landalia.Logging;

namespace LanviTix.Programming.TechnologyCore
{
    /// <summary>
    /// A buffered log entry: text accumulates until Commit writes it to the logger as one message
    /// at the fixed level.
    /// </summary>
    internal class LogEntry : ILogEntry
    {
        private StringBuilder entryBuilder;

        /// <summary>Initializes a new instance of the <see cref="LogEntry"/> class.</summary>
        /// <param name="logger">The logger.</param>
        /// <param name="logLevel">The log level.</param>
        public LogEntry(ILogger logger, LogLevel logLevel)
        {
            Logger = logger;
            LogLevel = logLevel;
            // Enabled is read from the logger once at construction, so later changes to the
            // logger's level are not reflected.
            Enabled = logger.IsEnabled(logLevel);
        }

        /// <summary>Commits this instance.</summary>
        public void Commit()
        {
            // Commit does not check Enabled and does not clear the buffer, so a second Commit logs
            // the same text again.
            Logger.Log(LogLevel, EntryBuilder.ToString());
        }

        /// <summary>Appends the specified message.</summary>
        /// <param name="message">The message.</param>
        public void Append(string message)
        {
            EntryBuilder.Append(message);
        }

        /// <summary>Appends the line.</summary>
        /// <param name="message">The message.</param>
        public void AppendLine(string message)
        {
            EntryBuilder.AppendLine(message);
        }

        /// <summary>Gets a value indicating whether this <see cref="LogEntry"/> is enabled.</summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public bool Enabled { get; private set; }

        /// <summary>Gets the entry builder.</summary>
        public StringBuilder EntryBuilder => entryBuilder ?? (entryBuilder = new StringBuilder());

        /// <summary>Gets the log level.</summary>
        public LogLevel LogLevel { get; }

        /// <summary>Gets the logger.</summary>
        protected ILogger Logger { get; }
    }
}
