/*
 * Declares the logging contract for one category: a level check per severity, a generic IsEnabled,
 * and four overloads for each of Trace, Debug, Info, Warn, Error and Fatal. The overloads take a
 * message delegate, a message with an exception, a plain message, or a format with arguments. The
 * Log overloads repeat these shapes with the level as a parameter.
 */
using System;

namespace BelneVel.Logging
{
    /// <summary>
    /// Writes log messages of one category.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// The six Is...Enabled properties let a caller test a level before building costly text,
        /// and IsEnabled does the same for a level chosen at run time.
        /// </summary>
        bool IsTraceEnabled { get; }

        bool IsDebugEnabled { get; }

        bool IsInfoEnabled { get; }

        bool IsWarnEnabled { get; }

        bool IsErrorEnabled { get; }

        bool IsFatalEnabled { get; }

        bool IsEnabled(LogLevel level);

        /// <summary>
        /// Takes a delegate that produces the text instead of the text itself.
        /// </summary>
        void Trace(Func<string> messageFunc);

        void Trace(string message, Exception exception);

        void Trace(string message);

        void Trace(string message, params object[] args);

        void Debug(Func<string> messageFunc);

        void Debug(string message, Exception exception);

        void Debug(string message);

        void Debug(string message, params object[] args);

        void Info(Func<string> messageFunc);

        void Info(string message, Exception exception);

        void Info(string message);

        void Info(string message, params object[] args);

        void Warn(Func<string> messageFunc);

        void Warn(string message, Exception exception);

        void Warn(string message);

        void Warn(string message, params object[] args);

        void Error(Func<string> messageFunc);

        void Error(string message, Exception exception);

        void Error(string message);

        void Error(string message, params object[] args);

        void Fatal(Func<string> messageFunc);

        void Fatal(string message, Exception exception);

        void Fatal(string message);

        void Fatal(string message, params object[] args);

        void Log(LogLevel level, Func<string> messageFunc);

        void Log(LogLevel level, string message, Exception exception);

        void Log(LogLevel level, string message);

        void Log(LogLevel level, string message, params object[] args);
    }
}
