using System;

namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// Records log information
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Logs an error
        /// </summary>
        void Error(string message, params object[] arguments);

        /// <summary>
        /// Logs an exception
        /// </summary>
        void Exception(Exception ex);

        /// <summary>
        /// Logs a warning
        /// </summary>
        void Warning(string message, params object[] arguments);

        /// <summary>
        /// Logs an informational message
        /// </summary>
        void Info(string message, params object[] arguments);

        /// <summary>
        /// Logs a debug message
        /// </summary>
        void Debug(string message, params object[] arguments);
    }
}
