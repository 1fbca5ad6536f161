using System;
using BelneVel.Logging.Attributes;

namespace BelneVel.Logging.Loggers
{
    /// <summary>
    /// A default <see cref="ILogger"/> implementation that logs to a specific target.
    /// </summary>
    public abstract class LoggerBase : ILogger
    {
        /// <summary>
        /// Whether this level is traceable.
        /// </summary>
        public virtual bool IsTraceEnabled => IsEnabled(LogLevel.Trace);

        /// <summary>
        /// Whether this level is debuggable.
        /// </summary>
        public virtual bool IsDebugEnabled => IsEnabled(LogLevel.Debug);

        /// <summary>
        /// Whether this level is informable.
        /// </summary>
        public virtual bool IsInfoEnabled => IsEnabled(LogLevel.Info);

        /// <summary>
        /// Whether this level is warnable.
        /// </summary>
        public virtual bool IsWarnEnabled => IsEnabled(LogLevel.Warn);

        /// <summary>
        /// Whether this level is errorable.
        /// </summary>
        public virtual bool IsErrorEnabled => IsEnabled(LogLevel.Error);

        /// <summary>
        /// Whether this level is fatable.
        /// </summary>
        public virtual bool IsFatalEnabled => IsEnabled(LogLevel.Fatal);

        /// <summary>
        /// Whether this level is enabled.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <returns></returns>
        public abstract bool IsEnabled(LogLevel level);

        /// <summary>
        /// Writes a message with the specified level and exception.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception.</param>
        public abstract void Log(LogLevel level, string message, Exception exception);

        /// <summary>
        /// Writes a message with the specified level.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <param name="message">The message.</param>
        public abstract void Log(LogLevel level, string message);

        /// <summary>
        /// Logs a trace message.
        /// </summary>
        /// <param name="messageFunc">The message.</param>
        public virtual void Trace(Func<string> messageFunc) => Log(LogLevel.Trace, messageFunc);

        /// <summary>
        /// Logs a trace message and exception.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception.</param>
        public virtual void Trace(string message, Exception exception) => Log(LogLevel.Trace, message, exception);

        /// <summary>
        /// Logs a trace message.
        /// </summary>
        /// <param name="message">The message.</param>
        public virtual void Trace(string message) => Log(LogLevel.Trace, message);

        /// <summary>
        /// Logs a formatted trace message.
        /// </summary>
        /// <param name="message">The string format which is logged</param>
        /// <param name="args">The objects inserted into message</param>
        [StringFormatMethod("message")]
        public virtual void Trace(string message, params object[] args) => Log(LogLevel.Trace, message, args);

        /// <summary>
        /// Logs a debug message.
        /// </summary>
        /// <param name="messageFunc">The message.</param>
        public virtual void Debug(Func<string> messageFunc) => Log(LogLevel.Debug, messageFunc);

        /// <summary>
        /// Logs a debug message and exception.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception.</param>
        public virtual void Debug(string message, Exception exception) => Log(LogLevel.Debug, message, exception);

        /// <summary>
        /// Logs a debug message.
        /// </summary>
        /// <param name="message">The message.</param>
        public virtual void Debug(string message) => Log(LogLevel.Debug, message);

        /// <summary>
        /// Logs a formatted debug message.
        /// </summary>
        /// <param name="message">The string format which is logged</param>
        /// <param name="args">The objects inserted into message</param>
        [StringFormatMethod("message")]
        public virtual void Debug(string message, params object[] args) => Log(LogLevel.Debug, message, args);

        /// <summary>
        /// Logs an info message.
        /// </summary>
        /// <param name="messageFunc">The message.</param>
        public virtual void Info(Func<string> messageFunc) => Log(LogLevel.Info, messageFunc);

        /// <summary>
        /// Logs an info message and exception.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception.</param>
        public virtual void Info(string message, Exception exception) => Log(LogLevel.Info, message, exception);

        /// <summary>
        /// Logs an info message.
        /// </summary>
        /// <param name="message">The message.</param>
        public virtual void Info(string message) => Log(LogLevel.Info, message);

        /// <summary>
        /// Logs a formatted info message.
        /// </summary>
        /// <param name="message">The string format which is logged</param>
        /// <param name="args">The objects inserted into message</param>
        [StringFormatMethod("message")]
        public virtual void Info(string message, params object[] args) => Log(LogLevel.Info, message, args);

        /// <summary>
        /// Logs a warning message.
        /// </summary>
        /// <param name="messageFunc">The message.</param>
        public virtual void Warn(Func<string> messageFunc) => Log(LogLevel.Warn, messageFunc);

        /// <summary>
        /// Logs a warning message and exception.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception.</param>
        public virtual void Warn(string message, Exception exception) => Log(LogLevel.Warn, message, exception);

        /// <summary>
        /// Logs a warning message.
        /// </summary>
        /// <param name="message">The message.</param>
        public virtual void Warn(string message) => Log(LogLevel.Warn, message);

        /// <summary>
        /// Logs a formatted warning message.
        /// </summary>
        /// <param name="message">The string format which is logged</param>
        /// <param name="args">The objects inserted into message</param>
        [StringFormatMethod("message")]
        public virtual void Warn(string message, params object[] args) => Log(LogLevel.Warn, message, args);

        /// <summary>
        /// Logs an error message.
        /// </summary>
        /// <param name="messageFunc">The message.</param>
        public virtual void Error(Func<string> messageFunc) => Log(LogLevel.Error, messageFunc);

        /// <summary>
        /// Logs an error message and exception.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception.</param>
        public virtual void Error(string message, Exception exception) => Log(LogLevel.Error, message, exception);

        /// <summary>
        /// Logs an error message.
        /// </summary>
        /// <param name="message">The message.</param>
        public virtual void Error(string message) => Log(LogLevel.Error, message);

        /// <summary>
        /// Logs a formatted error message.
        /// </summary>
        /// <param name="message">The string format which is logged</param>
        /// <param name="args">The objects inserted into message</param>
        [StringFormatMethod("message")]
        public virtual void Error(string message, params object[] args) => Log(LogLevel.Error, message, args);

        /// <summary>
        /// Logs a fatal error message.
        /// </summary>
        /// <param name="messageFunc">The message.</param>
        public virtual void Fatal(Func<string> messageFunc) => Log(LogLevel.Fatal, messageFunc);

        /// <summary>
        /// Logs a fatal error message and exception.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception.</param>
        public virtual void Fatal(string message, Exception exception) => Log(LogLevel.Fatal, message, exception);

        /// <summary>
        /// Logs a fatal error message.
        /// </summary>
        /// <param name="message">The message.</param>
        public virtual void Fatal(string message) => Log(LogLevel.Fatal, message);

        /// <summary>
        /// Logs a formatted fatal error message.
        /// </summary>
        /// <param name="message">The string format which is logged</param>
        /// <param name="args">The objects inserted into message</param>
        [StringFormatMethod("message")]
        public virtual void Fatal(string message, params object[] args) => Log(LogLevel.Fatal, message, args);

        /// <summary>
        /// Derived classes supply IsEnabled and the two abstract Log overloads. Every level-named
        /// helper above ends in one of those or in the two virtual overloads here.
        /// </summary>
        public virtual void Log(LogLevel level, Func<string> messageFunc)
        {
            // The level is checked before the delegate runs, so an expensive message is never
            // built for a disabled level. A null delegate logs nothing and does not throw.
            if (IsEnabled(level) && messageFunc != null)
            {
                // Routes the delegate's result to the abstract string overload; no formatting is
                // applied here.
                Log(level, messageFunc());
            }
        }

        /// <summary>
        /// Logs a formatted message.
        /// </summary>
        /// <param name="message">The string format which is logged</param>
        /// <param name="args">The objects inserted into message</param>
        [StringFormatMethod("message")]
        public virtual void Log(LogLevel level, string message, params object[] args)
        {
            // For example, Log(LogLevel.Info, "{0} of {1}", 3, 7) writes "3 of 7". A message with
            // a single Exception binds to the Exception overload instead, and a message alone
            // binds to Log(level, message), which skips formatting.
            if (IsEnabled(level))
            {
                // string.Format throws ArgumentNullException for a null message or a null args
                // array. It throws FormatException when a placeholder index exceeds args or a
                // brace is unescaped, so literal braces must be written as {{ and }}. This only
                // runs when the level is enabled, so a bad format at a disabled level raises
                // nothing.
                Log(level, string.Format(message, args));
            }
        }
    }
}
