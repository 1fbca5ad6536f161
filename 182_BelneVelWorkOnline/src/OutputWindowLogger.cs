/*
 * Adapts the DelegateLogger base to an output window. The constructor points the three delegates
 * at private methods that forward messages, by level, to the IOutputWindow obtained for the trace
 * source name. That window is fetched on first use and cached in a field.
 */
using System;
using BelneVel.CoreUtil.Logging;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Logging;
using ILogger = BelneVel.CoreUtil.Logging.IOutputWindow;
namespace BelneVel.WorkOnline
{
    public class OutputWindowLogger : DelegateLogger
    {
        private readonly string traceSourceName;
        private ILogger logger;

        public OutputWindowLogger(string traceSourceName)
        {
            this.traceSourceName = traceSourceName;
            LogDelegate = ForwardLog;
            LogExceptionDelegate = ForwardLogException;
            IsEnabledDelegate = ForwardIsEnabled;
        }

        private ILogger Logger
        {
            get
            {
                // The null-coalescing assignment fetches the window once and reuses it on every
                // later call.
                return logger ?? (logger = OutputWindow.GetInstance(traceSourceName));
            }
        }

        /// <summary>
        /// An exception takes two routes: the message goes to the output window, and the exception
        /// itself goes to DebugLogger.
        /// </summary>
        private void ForwardLogException(LogLevel logLevel, string message, Exception exception)
        {
            ForwardLog(logLevel, message);
            DebugLogger.WriteError(exception);
        }

        private bool ForwardIsEnabled(LogLevel logLevel)
        {
            // Diagnostic is reported as disabled, although ForwardLog would still route a
            // Diagnostic message to Debug if called directly.
            return logLevel != LogLevel.Diagnostic;
        }

        private void ForwardLog(LogLevel logLevel, string message, params object[] args)
        {
            switch (logLevel)
            {
                // None writes nothing, Fatal shares the Error output and Diagnostic shares Debug.
                // A value outside the enum throws ArgumentOutOfRangeException.
                case LogLevel.None:
                    break;
                    case LogLevel.Fatal:
                    case LogLevel.Error:
                    Logger.Error(message, args);
                    break;
                case LogLevel.Warning:
                    Logger.Warning(message, args);
                    break;
                case LogLevel.Info:
                    Logger.Info(message, args);
                    break;
                case LogLevel.Debug:
                case LogLevel.Diagnostic:
                    Logger.Debug(message, args);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("logLevel", logLevel, null);
            }
        }
    }
}
