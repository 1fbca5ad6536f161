using System.Linq;
using System.Collections.Generic;

namespace Landalia.Logging.Loggers
{
    /// <summary>
    /// 日志实现类
    /// </summary>
    internal class Logger : ILogger
    {

        // 当前工作
        private IList<ProviderLogger> currentProviderLoggers;

        // 日志实例
        private ILogger[] loggers;

        /// <summary>
        /// 初始化 Logger 类的新实例。
        /// </summary>
        /// <param name="providerLoggers">The provider loggers.</param>
        public Logger(IEnumerable<ProviderLogger> providerLoggers)
        {
            // Copies the sequence once, so the lazy Select from the factory runs only here, inside
            // the factory's lock.
            currentProviderLoggers = providerLoggers.ToList();
            // The array used on every write is derived from the list. Both are replaced together
            // on each change, never edited in place.
            loggers = currentProviderLoggers.Select(pl => pl.Logger).ToArray();
        }

        /// <summary>
        /// 获取一个值，该值指示是否为此记录器启用此级别的跟踪。
        /// </summary>
        /// <value>
        /// <c> true</c> 如果启用此级别; 否则,<c>的 false</c>如果它不是。
        /// </value>
        public bool IsTraceEnabled => loggers.Any(l => l.IsTraceEnabled);

        /// <summary>
        /// 获取一个值，该值指示是否为此记录器启用此级别的调试。
        /// </summary>
        /// <value>
        /// <c> true</c> 如果启用此级别; 否则,<c>的 false</c>如果它不是。
        /// </value>
        public bool IsDebugEnabled => loggers.Any(l => l.IsDebugEnabled);

        /// <summary>
        /// 获取一个值，该值指示是否为此记录器启用此级别的信息。
        /// </summary>
        /// <value>
        /// <c> true</c> 如果启用此级别; 否则,<c>的 false</c>如果它不是。
        /// </value>
        public bool IsInfoEnabled => loggers.Any(l => l.IsInfoEnabled);

        /// <summary>
        /// 获取一个值，该值指示是否为此记录器启用此级别的警告。
        /// </summary>
        /// <value>
        /// <c> true</c> 如果启用此级别; 否则,<c>的 false</c>如果它不是。
        /// </value>
        public bool IsWarnEnabled => loggers.Any(l => l.IsWarnEnabled);

        /// <summary>
        /// 获取一个值，该值指示是否为此记录器启用此级别的错误。
        /// </summary>
        /// <value>
        /// <c> true</c> 如果启用此级别; 否则,<c>的 false</c>如果它不是。
        /// </value>
        public bool IsErrorEnabled => loggers.Any(l => l.IsErrorEnabled);

        /// <summary>
        /// 获取一个值，该值指示是否为此记录器启用此级别的致命。
        /// </summary>
        /// <value>
        /// <c> true</c> 如果启用此级别; 否则,<c>的 false</c>如果它不是。
        /// </value>
        public bool IsFatalEnabled => loggers.Any(l => l.IsFatalEnabled);

        /// <summary>
        /// 检查此Logger中是否启用了给定的 <see cref="T:Landalia.Logging.LogLevel" />
        /// </summary>
        /// <param name="level">参数化指定记录级别</param>
        /// <returns>
        ///   <c>true</c> 如果启用了指定的日志级别; 否则,  <c>false</c>如果它不是。
        /// </returns>
        public bool IsEnabled(LogLevel level)
        {
            // True if any provider logger has the level enabled. With no providers this and every
            // Is...Enabled property return false.
            return loggers.Any(l => l.IsEnabled(level));
        }

        /// <summary>
        /// Writes the supplied message to the log as a
        /// trace (least significant) log event.
        /// </summary>
        /// <param name="messageFunc">Message generating function</param>
        public void Trace(System.Func<string> messageFunc)
        {
            // Every provider logger is called even when an earlier one throws, so one failing
            // output never stops the rest. Failures are kept in provider order and thrown together
            // after the loop.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    // The delegate is passed on unevaluated. Each provider decides whether to call
                    // it, so with several providers it may run more than once.
                    logger.Trace(messageFunc);
                }
                catch (System.Exception ex)
                {
                    // The list is created on the first failure only, so a call where nothing fails
                    // allocates nothing.
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            // With no provider loggers, or none failing, the call returns normally. Otherwise the
            // caller gets one AggregateException whose inner exceptions are the individual
            // failures.
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        /// Writes the supplied message to the log as a
        /// trace (least significant) log event
        /// </summary>
        /// <param name="message">Log message</param>
        /// <param name="exception">Exception to log</param>
        public void Trace(string message, System.Exception exception)
        {
            // Same collect-then-throw rule as Trace(Func<string>). The exception argument is only
            // data to log; it goes to each provider and is never added to the aggregate.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Trace(message, exception);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        /// Writes the supplied message to the log as a
        /// trace (least significant) log event.
        /// </summary>
        /// <param name="message">Log message</param>
        public void Trace(string message)
        {
            // Same rule. No IsEnabled check happens here; each provider applies its own level
            // filter.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Trace(message);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        /// Writes the supplied message to the log as a
        /// trace (least significant) log event.
        /// </summary>
        /// <param name="message">Log message</param>
        /// <param name="args">
        /// Arguments needed to format the message
        /// according to the <paramref name="message"/> specification
        /// </param>
        public void Trace(string message, params object[] args)
        {
            // Same rule. Formatting happens inside each provider logger, so a format string that
            // does not fit args can fail in several providers, and each failure ends up in the
            // aggregate.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Trace(message, args);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        ///  Writes the supplied message to the log as a
        /// debug log event.
        /// </summary>
        /// <param name="messageFunc">Message generating function</param>
        public void Debug(System.Func<string> messageFunc)
        {
            // Debug counterpart of Trace(Func<string>): every provider is called, failures are
            // thrown together afterwards, and the delegate is passed on unevaluated.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Debug(messageFunc);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        /// Writes the supplied message to the log as a
        /// debug log event
        /// </summary>
        /// <param name="message">Log message</param>
        /// <param name="exception">Exception to log</param>
        public void Debug(string message, System.Exception exception)
        {
            // Same rule. The exception to log travels to each provider and is kept apart from any
            // exception collected here.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Debug(message, exception);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        /// Writes the supplied message to the log as a
        /// debug log event.
        /// </summary>
        /// <param name="message">Log message</param>
        public void Debug(string message)
        {
            // Same rule. foreach reads the loggers field once, so a provider added mid-call gets
            // the next message, not this one.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Debug(message);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        /// Writes the supplied message to the log as a
        /// debug log event.
        /// </summary>
        /// <param name="message">Log message</param>
        /// <param name="args">
        /// Arguments needed to format the message
        /// according to the <paramref name="message"/> specification
        /// </param>
        public void Debug(string message, params object[] args)
        {
            // Same rule. The format string is not applied at this layer; message and args reach
            // each provider as given.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Debug(message, args);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        /// Writes the supplied message to the log as a
        /// info log event.
        /// </summary>
        /// <param name="messageFunc">Message generating function</param>
        public void Info(System.Func<string> messageFunc)
        {
            // Info counterpart of the delegate overloads. The delegate may run once for each
            // provider that has Info enabled.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Info(messageFunc);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        /// Writes the supplied message to the log as a
        /// info log event
        /// </summary>
        /// <param name="message">Log message</param>
        /// <param name="exception">Exception to log</param>
        public void Info(string message, System.Exception exception)
        {
            // Same collect-then-throw rule. The exception being logged is passed to each provider,
            // not thrown.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Info(message, exception);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        /// Writes the supplied message to the log as a
        /// info log event.
        /// </summary>
        /// <param name="message">Log message</param>
        public void Info(string message)
        {
            // Same rule. Providers are called in the order they were added, since new ones are
            // appended last.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Info(message);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        /// Writes the supplied message to the log as a
        /// info log event.
        /// </summary>
        /// <param name="message">Log message</param>
        /// <param name="args">
        /// Arguments needed to format the message
        /// according to the <paramref name="message"/> specification
        /// </param>
        public void Info(string message, params object[] args)
        {
            // Same rule. message and args go to each provider unformatted.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Info(message, args);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        /// Writes the supplied message to the log as a
        /// warn log event.
        /// </summary>
        /// <param name="messageFunc">Message generating function</param>
        public void Warn(System.Func<string> messageFunc)
        {
            // Same rule. An exception thrown by the delegate inside a provider's call is collected
            // like any other provider failure.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Warn(messageFunc);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        /// Writes the supplied message to the log as a
        /// warn log event.
        /// </summary>
        /// <param name="message">Log message</param>
        /// <param name="exception">Exception to log</param>
        public void Warn(string message, System.Exception exception)
        {
            // Same collect-then-throw rule. The logged exception and the collected failures stay
            // separate.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Warn(message, exception);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        /// Writes the supplied message to the log as a
        /// warn log event
        /// </summary>
        /// <param name="message">Log message</param>
        public void Warn(string message)
        {
            // Same rule. A provider removed during this call still receives this message, because
            // the loop holds the array taken at its start.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Warn(message);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        /// Writes the supplied message to the log as a
        /// warn log event.
        /// </summary>
        /// <param name="message">Log message</param>
        /// <param name="args">
        /// Arguments needed to format the message
        /// according to the <paramref name="message"/> specification
        /// </param>
        public void Warn(string message, params object[] args)
        {
            // Same rule. A format error raised by one provider does not stop the providers after
            // it.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Warn(message, args);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        /// Writes the supplied message to the log
        /// as a error log event.
        /// </summary>
        /// <param name="messageFunc">Message generating function</param>
        public void Error(System.Func<string> messageFunc)
        {
            // Same rule as the other delegate overloads. An error from one provider's call does
            // not keep the others from writing.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Error(messageFunc);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        /// Writes the supplied message to the log as a
        /// error log event.
        /// </summary>
        /// <param name="message">Log message</param>
        /// <param name="exception">Exception to log</param>
        public void Error(string message, System.Exception exception)
        {
            // Same collect-then-throw rule. Even when logging an error, a failing provider makes
            // this call throw, so a caller inside a catch block sees the AggregateException.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Error(message, exception);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        /// Writes the supplied message to the log as a
        /// error log event.
        /// </summary>
        /// <param name="message">Log message</param>
        public void Error(string message)
        {
            // Same rule as the other string-only overloads.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Error(message);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        /// Writes the supplied message to the log as a
        /// error log event.
        /// </summary>
        /// <param name="message">Log message</param>
        /// <param name="args">
        /// Arguments needed to format the message
        /// according to the <paramref name="message"/> specification
        /// </param>
        public void Error(string message, params object[] args)
        {
            // Same rule. The args array is not copied; the same array goes to every provider.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Error(message, args);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        /// Writes the supplied message to the log as a
        /// fatal error log event.
        /// </summary>
        /// <param name="messageFunc">Message generating function</param>
        public void Fatal(System.Func<string> messageFunc)
        {
            // Fatal counterpart of the delegate overloads, with the same lazy message and
            // collect-then-throw rule.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Fatal(messageFunc);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        /// Writes the supplied message to the log as a
        /// fatal error log event.
        /// </summary>
        /// <param name="message">Log message</param>
        /// <param name="exception">Exception to log</param>
        public void Fatal(string message, System.Exception exception)
        {
            // Same rule. The exception argument is passed on and never thrown from here.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Fatal(message, exception);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        ///<summary>
        /// Writes the supplied message to the log as a
        /// fatal error log event.
        ///</summary>
        ///<param name="message">Log message</param>
        public void Fatal(string message)
        {
            // Same rule. With no provider loggers this returns without writing anything.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Fatal(message);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        /// Writes the supplied message to the log as a
        /// fatal error log event.
        /// </summary>
        /// <param name="message">Log message</param>
        /// <param name="args">
        /// Arguments needed to format the message
        /// according to the <paramref name="message"/> specification
        /// </param>
        public void Fatal(string message, params object[] args)
        {
            // Same rule. Formatting is left to each provider.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Fatal(message, args);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        /// Writes log to all of its <seealso cref="ILogger"/>.
        /// </summary>
        public void Log(LogLevel level, System.Func<string> messageFunc)
        {
            // The caller chooses the level. Every provider gets the same level and delegate, and
            // failures are thrown together after the loop.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Log(level, messageFunc);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        /// Writes log to all of its <seealso cref="ILogger"/>.
        /// </summary>
        public void Log(LogLevel level, string message, System.Exception exception)
        {
            // Same rule, with an explicit level and an exception to log.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Log(level, message, exception);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        /// Writes log to all of its <see cref="ILogger" />.
        /// </summary>
        /// <param name="level">The log level.</param>
        /// <param name="message">The message.</param>
        public void Log(LogLevel level, string message)
        {
            // Same rule. There is no level check here, so a provider with the level disabled drops
            // the message itself.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Log(level, message);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        /// Writes log to all of its <seealso cref="ILogger"/>.
        /// </summary>
        public void Log(LogLevel level, string message, params object[] args)
        {
            // Same rule. message and args reach each provider's format overload unformatted.
            List<System.Exception> exceptions = null;
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Log(level, message, args);
                }
                catch (System.Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<System.Exception>();
                    exceptions.Add(ex);
                }
            }
            if (exceptions != null && exceptions.Count > 0)
                throw new System.AggregateException("An error occurred while writing to logger(s).", exceptions);
        }

        /// <summary>
        /// Adds the logger.
        /// </summary>
        /// <param name="providerLogger">The provider logger.</param>
        internal void AddLogger(ProviderLogger providerLogger)
        {
            // Builds a new list instead of appending, so a write loop already running over the old
            // array is unaffected. The factory calls this while holding its lock. The new
            // provider's logger goes last.
            var newProviderLoggers = new List<ProviderLogger>(currentProviderLoggers)
            {
                providerLogger
            };
            currentProviderLoggers = newProviderLoggers;
            // Rebuilt after the list so the array matches the list it came from.
            loggers = currentProviderLoggers.Select(pl => pl.Logger).ToArray();
        }

        /// <summary>
        /// Removes the logger.
        /// </summary>
        /// <param name="provider">The provider.</param>
        internal void RemoveLogger(ILoggerProvider provider)
        {
            // Matches on the provider reference, so every entry from that provider goes. The
            // remaining entries keep their order.
            var newProviderLoggers =
                new List<ProviderLogger>(currentProviderLoggers.Where(p => !ReferenceEquals(p.Provider, provider)));
            currentProviderLoggers = newProviderLoggers;
            loggers = currentProviderLoggers.Select(pl => pl.Logger).ToArray();
        }
    }
}
