/*
 * Adapts a log4net ILog to the library's ILogger interface, passing each call to the wrapped
 * logger at the matching log4net level. log4net's ILog has no trace level, so every Trace member
 * and IsTraceEnabled go through the debug level instead. The Func<string> overloads check the
 * level first, so the message delegate runs only when the message would be written. The
 * plain-string and exception overloads hand off directly and leave filtering to log4net. IsEnabled
 * and the Log(LogLevel, ...) overloads map a LogLevel value onto those per-level members.
 */
using System;
using log4net;

namespace Landalia.Logging.Log4Net
{
    internal class Log4NetLogger : ILogger
    {
        /// <summary>
        /// The wrapped log4net logger; every member reads from or writes to it, and the class holds
        /// no other state.
        /// </summary>
        private readonly ILog originalLogger;

        /// <summary>
        /// The provider builds one of these per requested category name or type.
        /// </summary>
        public Log4NetLogger(ILog originalLogger)
        {
            this.originalLogger = originalLogger;
        }

        /// <summary>
        /// Trace shares debug's switch, so a log4net logger at DEBUG reports both as true and one
        /// at INFO reports both as false.
        /// </summary>
        public bool IsTraceEnabled => originalLogger.IsDebugEnabled;

        public bool IsDebugEnabled => originalLogger.IsDebugEnabled;

        public bool IsInfoEnabled => originalLogger.IsInfoEnabled;

        public bool IsWarnEnabled => originalLogger.IsWarnEnabled;

        public bool IsErrorEnabled => originalLogger.IsErrorEnabled;

        public bool IsFatalEnabled => originalLogger.IsFatalEnabled;

        /// <summary>
        /// Answers by reading the matching Is*Enabled property, so Trace follows the debug setting;
        /// values outside the enum throw ArgumentOutOfRangeException.
        /// </summary>
        public bool IsEnabled(LogLevel level)
        {
            switch (level)
            {
                // None is reported as enabled only while fatal output is off, the inverse of the
                // Fatal case.
                case LogLevel.None:
                    return !this.IsFatalEnabled;
                case LogLevel.Fatal:
                    return this.IsFatalEnabled;
                case LogLevel.Error:
                    return IsErrorEnabled;
                case LogLevel.Warn:
                    return IsWarnEnabled;
                case LogLevel.Info:
                    return IsInfoEnabled;
                case LogLevel.Debug:
                    return IsDebugEnabled;
                case LogLevel.Trace:
                    return IsTraceEnabled;
                default:
                    throw new ArgumentOutOfRangeException(nameof(level), level, null);
            }
        }

        /// <summary>
        /// Each Trace overload forwards to the Debug overload of the same shape, so trace messages
        /// reach log4net as debug events.
        /// </summary>
        public void Trace(Func<string> messageFunc)
        {
            this.Debug(messageFunc);
        }

        public void Trace(string message, Exception exception)
        {
            this.Debug(message, exception);
        }

        public void Trace(string message)
        {
            this.Debug(message);
        }

        public void Trace(string message, params object[] args)
        {
            this.Debug(message, args);
        }

        /// <summary>
        /// Checks IsDebugEnabled before invoking messageFunc, so building the message costs nothing
        /// when debug is off; when debug is on, the resulting string is written as is.
        /// </summary>
        public void Debug(Func<string> messageFunc)
        {
            if (this.originalLogger.IsDebugEnabled)
            {
                this.originalLogger.Debug(messageFunc());
            }
        }

        /// <summary>
        /// Passes straight to log4net, which does its own level check; the message and exception
        /// are written together as one event.
        /// </summary>
        public void Debug(string message, Exception exception)
        {
            this.originalLogger.Debug(message, exception);
        }

        public void Debug(string message)
        {
            this.originalLogger.Debug(message);
        }

        /// <summary>
        /// DebugFormat fills {0}-style placeholders from args; e.g. "Took {0} ms" with args {42} is
        /// written as "Took 42 ms".
        /// </summary>
        public void Debug(string message, params object[] args)
        {
            this.originalLogger.DebugFormat(message, args);
        }

        /// <summary>
        /// Same deferred pattern as the Debug delegate overload, gated on IsInfoEnabled.
        /// </summary>
        public void Info(Func<string> messageFunc)
        {
            if (this.originalLogger.IsInfoEnabled)
            {
                this.originalLogger.Info(messageFunc());
            }
        }

        public void Info(string message, Exception exception)
        {
            this.originalLogger.Info(message, exception);
        }

        public void Info(string message)
        {
            this.originalLogger.Info(message);
        }

        /// <summary>
        /// InfoFormat applies the same placeholder formatting as DebugFormat.
        /// </summary>
        public void Info(string message, params object[] args)
        {
            this.originalLogger.InfoFormat(message, args);
        }

        /// <summary>
        /// Runs messageFunc only when warn is enabled.
        /// </summary>
        public void Warn(Func<string> messageFunc)
        {
            if (this.originalLogger.IsWarnEnabled)
            {
                this.originalLogger.Warn(messageFunc());
            }
        }

        public void Warn(string message, Exception exception)
        {
            this.originalLogger.Warn(message, exception);
        }

        public void Warn(string message)
        {
            this.originalLogger.Warn(message);
        }

        public void Warn(string message, params object[] args)
        {
            this.originalLogger.WarnFormat(message, args);
        }

        /// <summary>
        /// Runs messageFunc only when error is enabled; an exception thrown by messageFunc reaches
        /// the caller, since nothing here catches it.
        /// </summary>
        public void Error(Func<string> messageFunc)
        {
            if (this.originalLogger.IsErrorEnabled)
            {
                this.originalLogger.Error(messageFunc());
            }
        }

        public void Error(string message, Exception exception)
        {
            this.originalLogger.Error(message, exception);
        }

        public void Error(string message)
        {
            this.originalLogger.Error(message);
        }

        public void Error(string message, params object[] args)
        {
            this.originalLogger.ErrorFormat(message, args);
        }

        /// <summary>
        /// Runs messageFunc only when fatal is enabled.
        /// </summary>
        public void Fatal(Func<string> messageFunc)
        {
            if (this.originalLogger.IsFatalEnabled)
            {
                this.originalLogger.Fatal(messageFunc());

            }
        }

        public void Fatal(string message, Exception exception)
        {
            this.originalLogger.Fatal(message, exception);
        }

        public void Fatal(string message)
        {
            this.originalLogger.Fatal(message);
        }

        public void Fatal(string message, params object[] args)
        {
            this.originalLogger.FatalFormat(message, args);
        }

        #region Log

        /// <summary>
        /// Routes to the level's delegate overload, so the enabled check and lazy evaluation still
        /// apply, with Trace landing at debug. None returns without logging or calling messageFunc,
        /// and an undefined value such as (LogLevel)99 throws.
        /// </summary>
        public void Log(LogLevel level, Func<string> messageFunc)
        {
            switch (level)
            {
                case LogLevel.Fatal:
                    this.Fatal(messageFunc);
                    break;
                case LogLevel.Error:
                    this.Error(messageFunc);
                    break;
                case LogLevel.Warn:
                    this.Warn(messageFunc);
                    break;
                case LogLevel.Info:
                    this.Info(messageFunc);
                    break;
                case LogLevel.Debug:
                    this.Debug(messageFunc);
                    break;
                case LogLevel.Trace:
                    this.Trace(messageFunc);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(level), level, null);
                // Case order in a C# switch does not affect matching, so None is still caught here
                // even though it follows default.
                case LogLevel.None:
                    return;
            }
        }

        /// <summary>
        /// Same dispatch for a message with an exception; None drops the message.
        /// </summary>
        public void Log(LogLevel level, string message, Exception exception)
        {
            switch (level)
            {
                case LogLevel.Fatal:
                    this.Fatal(message, exception);
                    break;
                case LogLevel.Error:
                    this.Error(message, exception);
                    break;
                case LogLevel.Warn:
                    this.Warn(message, exception);
                    break;
                case LogLevel.Info:
                    this.Info(message, exception);
                    break;
                case LogLevel.Debug:
                    this.Debug(message, exception);
                    break;
                case LogLevel.Trace:
                    this.Trace(message, exception);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(level), level, null);
                case LogLevel.None:
                    return;
            }
        }

        /// <summary>
        /// Same dispatch for a plain message; log4net performs the level filtering.
        /// </summary>
        public void Log(LogLevel level, string message)
        {
            switch (level)
            {
                case LogLevel.Fatal:
                    this.Fatal(message);
                    break;
                case LogLevel.Error:
                    this.Error(message);
                    break;
                case LogLevel.Warn:
                    this.Warn(message);
                    break;
                case LogLevel.Info:
                    this.Info(message);
                    break;
                case LogLevel.Debug:
                    this.Debug(message);
                    break;
                case LogLevel.Trace:
                    this.Trace(message);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(level), level, null);
                case LogLevel.None:
                    return;
            }
        }

        /// <summary>
        /// Same dispatch for a format string; args are handed to the matching *Format call.
        /// </summary>
        public void Log(LogLevel level, string message, params object[] args)
        {
            switch (level)
            {
                case LogLevel.Fatal:
                    this.Fatal(message, args);
                    break;
                case LogLevel.Error:
                    this.Error(message, args);
                    break;
                case LogLevel.Warn:
                    this.Warn(message, args);
                    break;
                case LogLevel.Info:
                    this.Info(message, args);
                    break;
                case LogLevel.Debug:
                    this.Debug(message, args);
                    break;
                case LogLevel.Trace:
                    this.Trace(message, args);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(level), level, null);
                case LogLevel.None:
                    return;
            }
        }
        #endregion Log

    }
}
