/*
 * Passes every log call to each registered logger through one private Log method. The message
 * helpers build a LogEntry with no source, while exception entries carry one. Log copies the
 * logger list under a lock and then calls each logger outside that lock. One shared instance is
 * available statically.
 */
using System;
using System.Collections.Generic;

namespace DraneZa.Logger
{
    /// <summary>
    /// Hands log entries to every registered logger.
    /// </summary>
    public class LogManager
    {
        private static readonly LogManager globalLogger = new LogManager();

        private readonly List<ILogger> loggers = new List<ILogger>();

        public static LogManager GlobalLogger
        {
            get { return globalLogger; }
        }

        public void RegisterLogger(ILogger logger)
        {
            lock (loggers)
            {
                loggers.Add(logger);
            }
        }

        public void LogMsg(LogLevel logLevel, string message)
        {
            Log(new LogEntry(logLevel, null, message));
        }

        /// <summary>
        /// Logs a debug message.
        /// </summary>
        public void LogDebug(string message)
        {
            LogMsg(LogLevel.EDebug, message);
        }

        public void LogMsg(LogMsg logMsg, params object[] args)
        {
            // Formats with the current culture; a placeholder with no matching argument makes
            // string.Format throw before any logger is called.
            Log(new LogEntry(logMsg.Level, null, string.Format(logMsg.Format, args)));
        }

        public void LogException(string source, Exception ex)
        {
            Log(new LogEntry(LogLevel.LogException, source, ex.ToString()));
        }

        private void Log(LogEntry entry)
        {
            ILogger[] current;
            lock (loggers)
            {
                // Copying under the lock lets registration continue while loggers run, and keeps
                // the lock from being held during their calls.
                current = loggers.ToArray();
            }
            foreach (ILogger logger in current)
            {
                logger.LogMsg(entry);
            }
        }
    }
}
