using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Logging.Formatter;
using BelneVel.CoreUtil.Logging.TraceListeners;
using TextWriterTraceListener = BelneVel.CoreUtil.Logging.TraceListeners.TextWriterTraceListener;

namespace BelneVel.ParallelBackup.Implementation
{
    /// <summary>
    /// Protocol that is written while the ParallelBackup application is running.
    /// </summary>
    public sealed class ParallelBackupProtocol : IDisposable
    {
        #region Constants, Fields

        /// <summary>
        /// Category name registered with DebugLogger in the static constructor; every write goes
        /// through this category to reach the protocol file.
        /// </summary>
        private const string LogCategory = "ParallelBackupProtocol";
        private const string LogFileName = "ParallelBackupProtocol.log";
        private const string LogTitle = "LANDALIA Backup Manager";
        private const string TraceListenerName = "ParallelBackupProtocolListener";
        /// <summary>
        /// Shared by all instances, so a new protocol reuses the same listener and redirects it
        /// rather than adding a second one.
        /// </summary>
        private static readonly TraceSource TraceSource;
        /// <summary>
        /// Static, so only the first Dispose in the process writes the closing line; later
        /// protocols are never marked closed again.
        /// </summary>
        private static bool closed;

        #endregion Constants, Fields

        #region Init

        /// <summary>
        /// Initializes static members of the <see cref="ParallelBackupProtocol"/> class.
        /// </summary>
        static ParallelBackupProtocol()
        {
            // SourceLevels.All lets verbose separator lines through as well as errors and
            // warnings.
            TraceSource = new TraceSource(LogCategory, SourceLevels.All);

            // Register category
            DebugLogger.RegisterCategory(TraceSource);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParallelBackupProtocol" /> class.
        /// </summary>
        /// <param name="logFullName">Full pathname of the log.</param>
        /// <param name="append">Defines if the log file should be overwritten.</param>
        public ParallelBackupProtocol(string logFullName, bool append)
        {
            // Get the listener
            var listener = TraceSource.Listeners[TraceListenerName] as TextWriterTraceListener;

            // An existing listener means an earlier protocol is still open; it is closed before a
            // new file is opened.
            if (listener != null)
            {
                // Finish the current protocol
                if (String.IsNullOrWhiteSpace(logFullName))
                {
                    // With no path given, the previous protocol's file name is reused, so output
                    // continues in the same file.
                    logFullName = ((listener.Writer as StreamWriter)?.BaseStream as FileStream)?.Name;
                }

                listener.Close();
            }

            // InfoCount is not reset here, so it keeps counting across protocols while the error
            // and warning counts start again from zero.
            WarningCount = 0;
            ErrorCount = 0;

            // Create/Open the protocol file
            var logStream = new StreamWriter(GetLogFilePath(logFullName, LogFileName), append);

            // The listener is added only once; later protocols swap its writer, so the static
            // source never ends up with duplicate listeners.
            if (listener == null)
            {
                var flatFileTraceListener = new FlatFileTraceListener(logStream, TraceListenerName, new TextFormatter("{timestamp(local:dd/MM/yyyy HH:mm:ss.ff)} [{severity}] {message}"));

                TraceSource.Listeners.Add(flatFileTraceListener);
            }
            else
            {
                listener.Writer = logStream;
            }

            // A separator marks the start of each run, which helps when several runs are appended
            // to one file.
            WriteVerbose("-------------------------------");
        }

        #endregion Init

        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Guard against writing the closing line twice when Dispose is called repeatedly.
                if (closed)
                {
                    return;
                }
                closed = true;

                WriteVerbose("#----------------o0o---------------#");

                var listener = TraceSource.Listeners[TraceListenerName] as TextWriterTraceListener;

                listener?.Close();
            }
        }

        #endregion IDisposable Support

        #region Properties

        /// <summary>
        /// Number of errors written to the protocol.
        /// </summary>
        /// <value>
        /// Number of errors.
        /// </value>
        public static int ErrorCount { get; private set; }

        /// <summary>
        /// Number of information messages written to the protocol.
        /// </summary>
        /// <value>
        /// Number of information messages.
        /// </value>
        public static int InfoCount { get; private set; }

        /// <summary>
        /// Number of warnings written to the protocol.
        /// </summary>
        /// <value>
        /// Number of warnings.
        /// </value>
        public static int WarningCount { get; private set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Writes the error.
        /// </summary>
        /// <param name="messageFormat">The message format.</param>
        /// <param name="args">Additional arguments.</param>
        [StringFormatMethod("messageFormat")]
        public static void WriteError(string messageFormat, params object[] args)
        {
            // Counted as an error, and ErrorCount feeds the totals reported at the end of the run.
            WriteLog(messageFormat, TraceEventType.Error, args);
        }

        /// <summary>
        /// Writes the info.
        /// </summary>
        /// <param name="messageFormat">The message format.</param>
        /// <param name="args">Additional arguments.</param>
        [StringFormatMethod("messageFormat")]
        public static void WriteInfo(string messageFormat, params object[] args)
        {
            WriteLog(messageFormat, TraceEventType.Information, args);
        }

        /// <summary>
        /// Writes the verbose.
        /// </summary>
        /// <param name="messageFormat">The message format.</param>
        /// <param name="args">Additional arguments.</param>
        [StringFormatMethod("messageFormat")]
        public static void WriteVerbose(string messageFormat, params object[] args)
        {
            WriteLog(messageFormat, TraceEventType.Verbose, args);
        }

        /// <summary>
        /// Writes the warning.
        /// </summary>
        /// <param name="messageFormat">The message format.</param>
        /// <param name="args">The arguments.</param>
        [StringFormatMethod("messageFormat")]
        public static void WriteWarning(string messageFormat, params object[] args)
        {
            WriteLog(messageFormat, TraceEventType.Warning, args);
        }

        /// <summary>
        /// Writes data of an exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <exception cref="ArgumentNullException">Thrown when exception is null.</exception>
        public static void WritException(Exception exception)
        {
            // Checked here so the fault surfaces at this call rather than inside the logger.
            if (exception == null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            // Goes to DebugLogger directly, bypassing WriteLog, so exceptions do not raise
            // ErrorCount.
            DebugLogger.WriteError(LogCategory, exception);
        }

        /// <summary>
        /// Gets the log file path.
        /// </summary>
        /// <param name="logFilePath">The log file path.</param>
        /// <param name="defaultLogFileName">Name of the default log file.</param>
        /// <returns>The log path.</returns>
        private static string GetLogFilePath(string logFilePath, string defaultLogFileName)
        {
            // An empty path falls back to the working directory, giving e.g.
            // "C:\\work\\ParallelBackupProtocol.log".
            if (string.IsNullOrWhiteSpace(logFilePath))
            {
                logFilePath = Environment.CurrentDirectory;
            }

            // Any path not ending in ".log" is treated as a folder, so "C:\\logs\\run.txt" becomes
            // "C:\\logs\\run.txt\\ParallelBackupProtocol.log".
            if (Path.GetExtension(logFilePath) != ".log")
            {
                logFilePath = Path.Combine(logFilePath, defaultLogFileName);
            }

            logFilePath = Path.GetFullPath(logFilePath);
            var logFolder = Path.GetDirectoryName(logFilePath);

            // GetDirectoryName returns null for a root path; the folder is created only when there
            // is one.
            if (logFolder != null)
            {
                Directory.CreateDirectory(logFolder);
            }

            return logFilePath;
        }

        /// <summary>
        /// Writes the log data.
        /// </summary>
        /// <param name="messageFormat">The message format.</param>
        /// <param name="severity">The severity.</param>
        /// <param name="args">The arguments.</param>
        [StringFormatMethod("messageFormat")]
        private static void WriteLog(string                messageFormat,
                                     TraceEventType    severity,
                                     params object[]       args)
        {
            switch (severity)
            {
                case TraceEventType.Error:
                case TraceEventType.Critical:
                    // Critical messages are counted as errors too.
                    ++ErrorCount;

                    break;

                case TraceEventType.Warning:
                    ++WarningCount;

                    break;

                case TraceEventType.Information:
                    ++InfoCount;

                    break;
            }

            // Padding to ten slots means placeholders {0} to {9} with no argument print as "P0" to
            // "P9" instead of throwing FormatException. More than ten arguments overflow the
            // array.
            var protocolArgs = new object[10];

            for (var i = 0; i < protocolArgs.Length; i++)
            {
                protocolArgs[i] = $"P{i}";
            }

            for (var i = 0; i < args.Length; i++)
            {
                protocolArgs[i] = args[i];
            }

            // Invariant culture keeps number and date formatting the same whatever the machine
            // locale is.
            DebugLogger.Write(LogCategory, String.Format(CultureInfo.InvariantCulture, messageFormat, protocolArgs), 0, severity, LogTitle);
        }

        #endregion Methods
    }
}
