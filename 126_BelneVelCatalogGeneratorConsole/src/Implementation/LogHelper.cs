namespace BelneVel.CatalogGeneratorConsole.Implementation
{
    using System;
    using System.Diagnostics;
    using System.Globalization;

    using BelneVel.CatalogGeneratorConsole.ErrorHandling;
    using BelneVel.CoreUtil.ExceptionHandling;
    using BelneVel.CoreUtil.Logging;

    /// <summary>
    /// Helper class for logging
    /// </summary>
    internal static class LogHelper
    {
        /// <summary>
        /// Log category of the catalog generator
        /// </summary>
        internal const string LogCategory = "CatalogGeneratorLog";

        /// <summary>
        /// Log title of the catalog generator
        /// </summary>
        internal const string LogTitel = @"BelneVel Catalog Generator";

        #region public methods

        /// <summary>
        /// Writes the error of the localization exception to the log file
        /// </summary>
        /// <param name="exception">The exception</param>
        public static void WriteError(LocalizableException exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            // An empty array is the default, so string.Format always receives a non-null argument
            // array, even when the error has no message arguments.
            var args = new object[] { };
            if (exception.Error.MessageArguments != null)
            {
                if (exception.Error.MessageArguments.Count > 0)
                {
                    // Arguments are copied into a plain object[] so they fit the params signature
                    // of the overload below.
                    args = new object[exception.Error.MessageArguments.Count];
                    exception.Error.MessageArguments.ToArray().CopyTo(args, 0);
                }
            }

            // The message key is resolved through the common resource manager, and the error code
            // becomes the log event id.
            WriteError(MessageHelper.CommonResourceManager.GetString(exception.Error.MessageKey), exception.Error.Code, args);
        }

        /// <summary>
        /// Writes the error with the specified MessageKey, error Id and additional arguments the log file
        /// </summary>
        /// <param name="messageFormat">The message format</param>
        /// <param name="id">The id</param>
        /// <param name="args">Arguments for the message</param>
        public static void WriteError(string messageFormat, int id, params object[] args)
        {
            WriteLog(messageFormat, id, TraceEventType.Error, args);
        }

        /// <summary>
        /// Writes the message as it is to the log file
        /// </summary>
        /// <param name="message">The message</param>
        public static void WriteError(string message)
        {
            WriteLog("{0}", 0, TraceEventType.Error, message);
        }

        /// <summary>
        /// Writes the message as it is to the log file
        /// </summary>
        /// <param name="message">The message</param>
        public static void WriteInfo(string message)
        {
            WriteLog("{0}", 0, TraceEventType.Information, message);
        }

        /// <summary>
        /// Writes the message as it is to the log file
        /// </summary>
        /// <param name="message">The message</param>
        public static void WriteWarning(string message)
        {
            WriteLog("{0}", 0, TraceEventType.Warning, message);
        }

        /// <summary>
        /// Writes the information with the specified MessageKey, error Id and additional arguments the log file
        /// </summary>
        /// <param name="messageFormat">The message format</param>
        /// <param name="id">The id</param>
        /// <param name="args">Arguments for the message</param>
        public static void WriteInfo(string messageFormat, int id, params object[] args)
        {
            WriteLog(messageFormat, id, TraceEventType.Information, args);
        }

        /// <summary>
        /// Writes the specified log event to the log file
        /// </summary>
        /// <param name="messageFormat">The message format.</param>
        /// <param name="id">The id</param>
        /// <param name="severity">the log severity</param>
        /// <param name="args">Arguments for the message</param>
        public static void WriteLog(string messageFormat, int id, TraceEventType severity, params object[] args)
        {
            // Formatting uses the invariant culture, so numbers in log messages look the same on
            // every machine. A format string whose placeholders exceed the argument count makes
            // string.Format throw.
            DebugLogger.Write(LogCategory, string.Format(CultureInfo.InvariantCulture, messageFormat, args), id, severity, LogTitel);
        }

        /// <summary>
        /// Writes the warning with the specified MessageKey, error Id and additional arguments the log file
        /// </summary>
        /// <param name="messageFormat">The message format</param>
        /// <param name="id">The id</param>
        /// <param name="args">Arguments for the message</param>
        public static void WriteWarning(string messageFormat, int id, params object[] args)
        {
            WriteLog(messageFormat, id, TraceEventType.Warning, args);
        }

        #endregion public methods
    }
}
