/*
 * Logging contract with six levels, Trace to Fatal, each with an enabled check and four write
 * overloads: a deferred Func<string> message, a message with an exception, a plain message, and a
 * format string with arguments. The Log overloads repeat the same four shapes with the level
 * passed as a LogLevel value, and IsEnabled checks any level.
 */
using System;
using BelneVel.Krl2.Annotations;

namespace BelneVel.Krl2.Logging
{
    /// <summary>
    /// Writes log messages at various levels.
    /// </summary>
    public interface ILogger
    {
        bool IsTraceEnabled { get; }

        bool IsDebugEnabled { get; }

        bool IsInfoEnabled { get; }

        bool IsWarnEnabled { get; }

        bool IsErrorEnabled { get; }

        bool IsFatalEnabled { get; }

        bool IsEnabled(LogLevel level);

        /// <summary>
        /// The Func overload hands over a function instead of a finished string, so the text need
        /// only be built when the logger calls it.
        /// </summary>
        void Trace(Func<string> messageFunc);
        void Trace(string message, Exception exception);
        void Trace(string message);
        /// <summary>
        /// StringFormatMethod marks message as a composite format string, so analysers can check
        /// its placeholders against args.
        /// </summary>
        [StringFormatMethod("message")]
        void Trace(string message, params object[] args);

        void Debug(Func<string> messageFunc);
        void Debug(string message, Exception exception);
        void Debug(string message);
        [StringFormatMethod("message")]
        void Debug(string message, params object[] args);

        void Info(Func<string> messageFunc);
        void Info(string message, Exception exception);
        void Info(string message);
        [StringFormatMethod("message")]
        void Info(string message, params object[] args);

        void Warn(Func<string> messageFunc);
        void Warn(string message, Exception exception);
        void Warn(string message);
        [StringFormatMethod("message")]
        void Warn(string message, params object[] args);

        void Error(Func<string> messageFunc);
        void Error(string message, Exception exception);
        void Error(string message);
        [StringFormatMethod("message")]
        void Error(string message, params object[] args);

        void Fatal(Func<string> messageFunc);
        void Fatal(string message, Exception exception);
        void Fatal(string message);
        [StringFormatMethod("message")]
        void Fatal(string message, params object[] args);

        void Log(LogLevel level, Func<string> messageFunc);
        void Log(LogLevel level, string message, Exception exception);
        void Log(LogLevel level, string message);
        [StringFormatMethod("message")]
        void Log(LogLevel level, string message, params object[] args);
    }
}
