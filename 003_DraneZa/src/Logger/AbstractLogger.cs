namespace DraneZa.Logger
{
    public abstract class AbstractLogger : ILogger
    {
        /// <summary>
        /// Default constructor, sets initial log level to "info"
        /// </summary>
        protected AbstractLogger()
        {
            // The default level is EInfo, so debug entries are dropped until SetLogLevel lowers
            // the level.
            logLevel = LogLevel.EInfo;
        }

        /// <summary>
        /// Log level of the concrete logger.
        /// </summary>
        private LogLevel logLevel;

        /// <summary>
        /// Sets the log level.
        /// </summary>
        /// <param name="logLevel">Log level to be set.</param>
        public void SetLogLevel(LogLevel logLevel)
        {
            this.logLevel = logLevel;
        }

        /// <summary>
        /// Logs a Line
        /// </summary>
        /// <param name="logEntry">New log entry to be logged</param>
        public abstract void LogMsg(LogEntry logEntry);

        /// <summary>
        /// Checks if the log level of the passed log information is at least
        /// as much as the log level that is set for the concrete logger. If
        /// that is not the case, the logging of this information is skippd.
        /// </summary>
        /// <param name="logLevel">Log level of log information to be processed.</param>
        /// <returns>true, if the log level of the passed log information is at least as much as the log level that is set for the concrete logger, else returns false.</returns>
        public bool ProcessMessage(LogLevel logLevel)
        {
            // Compares numeric enum values, so this relies on the LogLevel members being declared
            // in ascending severity.
            return (int) logLevel >= (int) this.logLevel;
        }
    }
}
