using System;
using Landalia.Logging.Attributes;

namespace Landalia.Logging.Loggers
{
    /// <summary>
    /// ILogger 基类实现类
    /// </summary>
    /// <seealso cref="ILogger" />
    public abstract class LoggerBase : ILogger
    {
        /// <summary>
        /// Gets a value indicating whether this instance is trace enabled.
        /// </summary>
        /// <value>
        ///   <c> true</c> 是否启用此级别; 否则<c>false</c>
        /// </value>
        public virtual bool IsTraceEnabled => IsEnabled(LogLevel.Trace);

        /// <summary>
        /// Gets a value indicating whether this instance is debug enabled.
        /// </summary>
        /// <value>
        ///   <c> true</c>是否启用此级别; 否则<c>false</c>
        /// </value>
        public virtual bool IsDebugEnabled => IsEnabled(LogLevel.Debug);

        /// <summary>
        /// Gets a value indicating whether this instance is information enabled.
        /// </summary>
        /// <value>
        ///   <c> true</c>是否启用此级别; 否则<c>false</c>
        /// </value>
        public virtual bool IsInfoEnabled => IsEnabled(LogLevel.Info);

        /// <summary>
        /// Gets a value indicating whether this instance is warning enabled.
        /// </summary>
        /// <value>
        ///   <c> true</c>是否启用此级别; 否则<c>false</c>
        /// </value>
        public virtual bool IsWarnEnabled => IsEnabled(LogLevel.Warn);

        /// <summary>
        /// Gets a value indicating whether this instance is error enabled.
        /// </summary>
        /// <value>
        ///   <c> true</c>是否启用此级别; 否则<c>false</c>
        /// </value>
        public virtual bool IsErrorEnabled => IsEnabled(LogLevel.Error);

        /// <summary>
        /// Gets a value indicating whether this instance is fatal enabled.
        /// </summary>
        /// <value>
        ///   <c> true</c>是否启用此级别; 否则<c>false</c>
        /// </value>
        public virtual bool IsFatalEnabled => IsEnabled(LogLevel.Fatal);

        /// <summary>
        /// 历史记录严禁行为指定的级别.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <returns>
        ///   <c> true</c> 指定记录级别启动; 否则,<c>的 false</c>如果它不是。
        /// </returns>
        public abstract bool IsEnabled(LogLevel level);

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        public virtual void Trace(Func<string> messageFunc)
        {
            // Every level method funnels into Log, so a subclass that implements IsEnabled and the
            // abstract Log overloads gets all of them, including the Is...Enabled properties.
            // Overriding one of these virtuals bypasses that funnel for that call only.
            Log(LogLevel.Trace, messageFunc);
        }

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        public virtual void Trace(string message, Exception exception)
        {
            // Goes straight to the abstract Log with no level check, so that Log must check
            // IsEnabled itself.
            Log(LogLevel.Trace, message, exception);
        }

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        public virtual void Trace(string message)
        {
            // Also unchecked here; the abstract two-argument Log is responsible for the level
            // filter.
            Log(LogLevel.Trace, message);
        }

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        [StringFormatMethod("message")]
        public virtual void Trace(string message, params object[] args)
        {
            // Unlike the plain string overloads, this path checks the level in Log before
            // formatting.
            Log(LogLevel.Trace, message, args);
        }

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        public virtual void Debug(Func<string> messageFunc)
        {
            Log(LogLevel.Debug, messageFunc);
        }

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        public virtual void Debug(string message, Exception exception)
        {
            Log(LogLevel.Debug, message, exception);
        }

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        public virtual void Debug(string message)
        {
            Log(LogLevel.Debug, message);
        }

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        [StringFormatMethod("message")]
        public virtual void Debug(string message, params object[] args)
        {
            Log(LogLevel.Debug, message, args);
        }

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        public virtual void Info(Func<string> messageFunc)
        {
            Log(LogLevel.Info, messageFunc);
        }

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        public virtual void Info(string message, Exception exception)
        {
            Log(LogLevel.Info, message, exception);
        }

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        public virtual void Info(string message)
        {
            Log(LogLevel.Info, message);
        }

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        [StringFormatMethod("message")]
        public virtual void Info(string message, params object[] args)
        {
            Log(LogLevel.Info, message, args);
        }

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        public virtual void Warn(Func<string> messageFunc)
        {
            Log(LogLevel.Warn, messageFunc);
        }

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        public virtual void Warn(string message, Exception exception)
        {
            Log(LogLevel.Warn, message, exception);
        }

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        public virtual void Warn(string message)
        {
            Log(LogLevel.Warn, message);
        }

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        [StringFormatMethod("message")]
        public virtual void Warn(string message, params object[] args)
        {
            Log(LogLevel.Warn, message, args);
        }

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        public virtual void Error(Func<string> messageFunc)
        {
            Log(LogLevel.Error, messageFunc);
        }

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        public virtual void Error(string message, Exception exception)
        {
            Log(LogLevel.Error, message, exception);
        }

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        public virtual void Error(string message)
        {
            Log(LogLevel.Error, message);
        }

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        [StringFormatMethod("message")]
        public virtual void Error(string message, params object[] args)
        {
            Log(LogLevel.Error, message, args);
        }

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        public virtual void Fatal(Func<string> messageFunc)
        {
            Log(LogLevel.Fatal, messageFunc);
        }

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        public virtual void Fatal(string message, Exception exception)
        {
            Log(LogLevel.Fatal, message, exception);
        }

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        public virtual void Fatal(string message)
        {
            Log(LogLevel.Fatal, message);
        }

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        [StringFormatMethod("message")]
        public virtual void Fatal(string message, params object[] args)
        {
            Log(LogLevel.Fatal, message, args);
        }

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        public virtual void Log(LogLevel level, Func<string> messageFunc)
        {
            // A null delegate or a disabled level returns before the delegate runs, so the message
            // is built only when it will be written.
            if (!IsEnabled(level) || messageFunc == null)
            {
                return;
            }
            // Resolves to the abstract two-argument Log, not back to a params overload, because C#
            // prefers the overload that needs no params expansion. A null result is passed on as
            // is.
            Log(level, messageFunc());
        }

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        /// <param name="level">The log level.</param>
        /// <param name="message">The message.</param>
        /// <param name="exception">Optional. The exception to be logged</param>
        public abstract void Log(LogLevel level, string message, Exception exception);

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        /// <param name="level">The log level.</param>
        /// <param name="message">The message.</param>
        public abstract void Log(LogLevel level, string message);        

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        [StringFormatMethod("message")]
        public virtual void Log(LogLevel level, string message, params object[] args)
        {
            // Checked before string.Format, so a disabled level costs no formatting.
            if (!IsEnabled(level))
            {
                return;
            }
            // string.Format throws ArgumentNullException for a null message, and FormatException
            // when a placeholder index has no matching argument.
            Log(level, string.Format(message, args));
        }
    }
}
