using System;

namespace BelneVel.DeploymentPackage.Logging
{
    /// <summary>
    /// Thrown when a message is logged to an option log file whose stream was already closed.
    /// </summary>
    [Serializable]
    public class LogFileClosedException : Exception
    {
        public LogFileClosedException(string logFileName, LoggingCategory category, string message)
            : base(string.Format("Log file '{0}' is closed; {1} message not written: {2}", logFileName, category, message))
        {
        }
    }
}
