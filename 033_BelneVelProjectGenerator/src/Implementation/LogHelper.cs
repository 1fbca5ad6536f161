/*
 * Static logging front end for the project generator. Every write goes through WriteLog, which
 * counts errors, warnings and infos and passes the invariant-formatted message to DebugLogger
 * under one category. CreateLog points that category's named file listener at a new or appended
 * log file, reusing the listener if one exists. CloseLog then closes it, once, until the next
 * CreateLog. The static constructor registers the trace source with DebugLogger before any member
 * is used.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Logging.Formatter;
using BelneVel.CoreUtil.Logging.TraceListeners;
using TextWriterTraceListener = BelneVel.CoreUtil.Logging.TraceListeners.TextWriterTraceListener;

namespace BelneVel.ProjectGenerator.Implementation
{
    internal static class LogHelper
    {
        #region member

        internal const string logCategory = "ProjectGeneratorLog";
        internal const string logFileName = "ProjectGeneratorLog.log";
        internal const string logTitel = "BelneVel WoV Project Generator";
        internal const string tracelistenerName = "ProjectGeneratorTraceListener";

        /// <summary>
        /// SourceLevels.All lets events of every severity reach the listeners.
        /// </summary>
        private static readonly TraceSource traceSource = new TraceSource(logCategory, SourceLevels.All);
        /// <summary>
        /// Guards CloseLog so the end marker is written and the listener closed only once per
        /// CreateLog.
        /// </summary>
        private static bool closed;

        #endregion

        #region constructors

        static LogHelper()
        {
            DebugLogger.RegisterCategory(traceSource);
        }

        #endregion

        #region properties

        /// <summary>
        /// Each counter grows with every WriteLog of the matching severity; Critical events count
        /// as errors.
        /// </summary>
        public static int ErrorCount { get; private set; }
        public static int InfoCount { get; private set; }
        public static int WarningCount { get; private set; }

        #endregion

        #region methods

        /// <summary>
        /// Close log
        /// </summary>
        internal static void CloseLog()
        {
            if (closed)
            {
                return;
            }

            closed = true;

            DebugLogger.WriteInfo(logCategory, "#----------------o0o---------------#", 1);

            // Only a listener registered under tracelistenerName and of the aliased
            // TextWriterTraceListener type is closed; any other listener stays open.
            if (traceSource.Listeners[tracelistenerName] is TextWriterTraceListener traceListener)
            {
                traceListener.Close();
            }
        }

        internal static void AddTraceListener(TraceListener listener)
        {
            traceSource.Listeners.Add(listener);
        }

        internal static void RemoveTraceListener(TraceListener listener)
        {
            traceSource.Listeners.Remove(listener);
        }

        /// <summary>
        /// Create log with the given full name
        /// </summary>
        /// <param name="logFullName">Full name of the log file</param>
        /// <param name="append">true to append data to the file; false to overwrite the log file.</param>
        /// <returns>Full name of log</returns>
        internal static string CreateLog(string logFullName, bool append)
        {
            // The warning and error counts restart before the argument check, so even a call with
            // a null name resets them; InfoCount keeps running across logs.
            WarningCount = 0;
            ErrorCount = 0;

            if (logFullName == null)
            {
                throw new ArgumentNullException(nameof(logFullName));
            }

            var listener = traceSource.Listeners[tracelistenerName] as TextWriterTraceListener;

            // Closing the existing listener releases the old file before a new writer is opened,
            // possibly on the same path.
            listener?.Close();

            // Add or change path
            closed = false;

            // A bare file name has no directory part, so no directory is created and the file goes
            // to the current directory.
            var path = Path.GetDirectoryName(logFullName);
            if (!string.IsNullOrEmpty(path))
            {
                Directory.CreateDirectory(path);
            }

            // With append false an existing file is overwritten; with true, new entries follow the
            // old ones.
            var streamWriter = new StreamWriter(logFullName, append);

            if (listener != null)
            {
                // Reusing the listener keeps a single registration under tracelistenerName across
                // repeated CreateLog calls.
                listener.Writer = streamWriter;
            }
            else
            {
                // On first use, a new listener is registered under tracelistenerName, and each
                // line it writes starts with a local timestamp and the severity.
                var flatFileTraceListener = new FlatFileTraceListener(streamWriter, tracelistenerName, new TextFormatter("{timestamp(local:dd/MM/yyyy HH:mm:ss.ff)} [{severity}] {message}"));

                traceSource.Listeners.Add(flatFileTraceListener);
            }

            DebugLogger.WriteInfo(logCategory, "-------------------------------", 1);

            return logFullName;
        }

        /// <summary>
        /// Write Error
        /// </summary>
        /// <param name="exception"></param>
        internal static void WriteError(LocalizableException exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            // Without message arguments, the resource text is formatted with an empty array.
            object[] exceptionArguments = new object[0];
            if (exception.Error.MessageArguments != null && exception.Error.MessageArguments.Count > 0)
            {
                exceptionArguments = new object[exception.Error.MessageArguments.Count];
                exception.Error.MessageArguments.ToArray().CopyTo(exceptionArguments, 0);
            }

            // The message text is looked up by the error's MessageKey and logged with the error's
            // code as its id.
            WriteError(MessageHelper.CommonResourceManager.GetString(exception.Error.MessageKey), exception.Error.Code,
                       exceptionArguments);
        }

        /// <summary>
        /// Write a message with error level
        /// </summary>
        /// <param name="messageFormat">Message text</param>
        /// <param name="args">List of parameters</param>
        internal static void WriteError(string messageFormat, int id, params object[] args)
        {
            WriteLog(messageFormat, id, TraceEventType.Error, args);
        }

        internal static void WriteError(string messageFormat, params object[] args)
        {
            // A call such as WriteError("x {0}", 5) binds to the id overload, not this one,
            // because int matches int better than object; 5 then becomes the id and {0} has no
            // argument.
            WriteError(messageFormat, 0, args);
        }

        /// <summary>
        /// Write a message with information level
        /// </summary>
        /// <param name="messageFormat">Message text</param>
        /// <param name="args">List of parameters</param>
        internal static void WriteInfo(string messageFormat, int id, params object[] args)
        {
            WriteLog(messageFormat, id, TraceEventType.Information, args);
        }

        internal static void WriteInfo(string messageFormat, params object[] args)
        {
            WriteInfo(messageFormat, 0, args);
        }

        /// <summary>
        /// Write a message with specified log level
        /// </summary>
        /// <param name="messageFormat">Message text</param>
        /// <param name="args">List of parameters</param>
        internal static void WriteLog(string messageFormat, int id, TraceEventType severity,
                                    params object[] args)
        {
            // Severities other than Error, Critical, Warning and Information are logged but not
            // counted.
            switch (severity)
            {
                case TraceEventType.Error:
                case TraceEventType.Critical:
                    ErrorCount++;
                    break;

                case TraceEventType.Warning:
                    WarningCount++;
                    break;

                case TraceEventType.Information:
                    InfoCount++;
                    break;
            }

            // Counting happens before formatting, so a format string with more placeholders than
            // args is still counted and then throws FormatException.
            DebugLogger.Write(logCategory, string.Format(CultureInfo.InvariantCulture, messageFormat, args),
                              id, severity, logTitel);
        }

        /// <summary>
        /// Write a message with warning level
        /// </summary>
        /// <param name="messageFormat">Message text</param>
        /// <param name="args">List of parameters</param>
        internal static void WriteWarning(string messageFormat, int id, params object[] args)
        {
            WriteLog(messageFormat, id, TraceEventType.Warning, args);
        }

        internal static void WriteWarning(string messageFormat, params object[] args)
        {
            WriteWarning(messageFormat, 0, args);
        }

        #endregion
    }
}
