using System;

namespace DraneZa.Logger
{
    /// <summary>
    /// Log implementation that writes to the stderr
    /// </summary>
    public class ConsoleLogger : AbstractLogger
    {
        /// <summary>
        /// Logs a Line of error Text
        /// </summary>
        /// <param name="logEntry">New log entry to be logged</param>
        public override void LogMsg(LogEntry logEntry)
        {
            // A null entry is ignored silently and does not throw.
            if (logEntry == null)
            {
                return;
            }

            if(!ProcessMessage(logEntry.LogLevel))
            {
                return;
            }

            // Writes to stderr, so the output does not mix with redirected stdout.
            Console.Error.WriteLine(logEntry.ToString());
        }

    }
}
