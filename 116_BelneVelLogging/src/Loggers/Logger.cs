using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Logging.Loggers
{
    /// <summary>
    /// A default <see cref="ILogger"/> implementation that logs to multiple loggers.
    /// </summary>
    internal class Logger : ILogger
    {
        /// <summary>
        /// Targets are kept in provider registration order. When a provider is added after the
        /// logger was created, the factory causes this list to be replaced by a longer copy.
        /// </summary>
        volatile List<ILogger> loggers;

        /// <summary>
        /// ToList copies the sequence, so it is enumerated exactly once, here, and later changes to
        /// the source are not seen.
        /// </summary>
        public Logger(IEnumerable<ILogger> loggers) => this.loggers = loggers.ToList();

        /// <summary>
        /// Whether this level is traceable.
        /// </summary>
        public bool IsTraceEnabled => loggers.Any(l => l.IsTraceEnabled);

        /// <summary>
        /// Whether this level is debuggable.
        /// </summary>
        public bool IsDebugEnabled => loggers.Any(l => l.IsDebugEnabled);

        /// <summary>
        /// Whether this level is informable.
        /// </summary>
        public bool IsInfoEnabled => loggers.Any(l => l.IsInfoEnabled);

        /// <summary>
        /// Whether this level is warnable.
        /// </summary>
        public bool IsWarnEnabled => loggers.Any(l => l.IsWarnEnabled);

        /// <summary>
        /// Whether this level is errorable.
        /// </summary>
        public bool IsErrorEnabled => loggers.Any(l => l.IsErrorEnabled);

        /// <summary>
        /// Whether this level is fatable.
        /// </summary>
        public bool IsFatalEnabled => loggers.Any(l => l.IsFatalEnabled);

        /// <summary>
        /// True if any target accepts the level. With no targets, this and every Is...Enabled
        /// property return false.
        /// </summary>
        public bool IsEnabled(LogLevel level) => loggers.Any(l => l.IsEnabled(level));

        /// <summary>
        /// Logs a trace message.
        /// </summary>
        /// <param name="messageFunc">The message.</param>
        public void Trace(Func<string> messageFunc)
        {
            // The delegate goes to every target unevaluated, so each enabled target may invoke it
            // on its own; with two enabled targets it runs twice.
            List<Exception> lastExceptions = null;

            // trace on all the underlying loggers
            foreach (var logger in loggers)
            {
                // Each target gets its own try, so one failing output does not keep the rest from
                // writing.
                try
                {
                    logger.Trace(messageFunc);
                }
                catch (Exception exception)
                {
                    // The list is created on the first failure only, so a call where every target
                    // succeeds allocates nothing for errors.
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(exception);
                }
            }

            // Reached only after all targets were tried.
            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                // Each collected failure becomes an inner exception, in target order.
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Logs a trace message and exception.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception.</param>
        public void Trace(string message, Exception exception)
        {
            // The catch variable is e because exception names the parameter here, and C# does not
            // allow a local to reuse that name in the same scope.
            List<Exception> lastExceptions = null;

            // trace on all the underlying loggers
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Trace(message, exception);
                }
                catch (Exception e)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(e);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Logs a trace message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Trace(string message)
        {
            // Chosen over the params overload when only a message is passed, because C# prefers
            // the form that needs no params array.
            List<Exception> lastExceptions = null;

            // trace on all the underlying loggers
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Trace(message);
                }
                catch (Exception exception)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(exception);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Logs a formatted trace message.
        /// </summary>
        /// <param name="message">The string format which is logged</param>
        /// <param name="args">The objects inserted into message</param>
        public void Trace(string message, params object[] args)
        {
            // The same args array goes to every target and formatting happens per target. A
            // malformed format string can therefore fail once for each target, and all those
            // failures come back together.
            List<Exception> lastExceptions = null;

            // trace on all the underlying loggers
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Trace(message, args);
                }
                catch (Exception exception)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(exception);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Logs a debug message.
        /// </summary>
        /// <param name="messageFunc">The message.</param>
        public void Debug(Func<string> messageFunc)
        {
            // Same fan-out as Trace(Func<string>). The delegate is not evaluated here, so its cost
            // falls only on targets that call it.
            List<Exception> lastExceptions = null;

            // debug on all the underlying loggers
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Debug(messageFunc);
                }
                catch (Exception exception)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(exception);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Logs a debug message and exception.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception.</param>
        public void Debug(string message, Exception exception)
        {
            // The exception argument is forwarded to every target unchanged; only exceptions
            // thrown by the targets themselves are collected.
            List<Exception> lastExceptions = null;

            // debug on all the underlying loggers
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Debug(message, exception);
                }
                catch (Exception e)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(e);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Logs a debug message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Debug(string message)
        {
            // Each target is written even after an earlier one throws; the caller sees one
            // AggregateException at the end.
            List<Exception> lastExceptions = null;

            // debug on all the underlying loggers
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Debug(message);
                }
                catch (Exception exception)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(exception);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Logs a formatted debug message.
        /// </summary>
        /// <param name="message">The string format which is logged</param>
        /// <param name="args">The objects inserted into message</param>
        public void Debug(string message, params object[] args)
        {
            // args is forwarded as the same array reference to every target, not copied per
            // target.
            List<Exception> lastExceptions = null;

            // debug on all the underlying loggers
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Debug(message, args);
                }
                catch (Exception exception)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(exception);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Logs an info message.
        /// </summary>
        /// <param name="messageFunc">The message.</param>
        public void Info(Func<string> messageFunc)
        {
            // Targets are visited in provider registration order, and a failure from the first
            // does not stop the second.
            List<Exception> lastExceptions = null;

            // info on all the underlying loggers
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Info(messageFunc);
                }
                catch (Exception exception)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(exception);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Logs an info message and exception.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception.</param>
        public void Info(string message, Exception exception)
        {
            // The exception being logged is not added to the aggregate; only exceptions raised
            // while writing are.
            List<Exception> lastExceptions = null;

            // info on all the underlying loggers
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Info(message, exception);
                }
                catch (Exception e)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(e);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Logs an info message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Info(string message)
        {
            // With no targets the loop does nothing and no exception is thrown.
            List<Exception> lastExceptions = null;

            // info on all the underlying loggers
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Info(message);
                }
                catch (Exception exception)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(exception);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Logs a formatted info message.
        /// </summary>
        /// <param name="message">The string format which is logged</param>
        /// <param name="args">The objects inserted into message</param>
        public void Info(string message, params object[] args)
        {
            // A target rejecting the format is handled like any other failure: collected, then
            // reported after the rest have written.
            List<Exception> lastExceptions = null;

            // info on all the underlying loggers
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Info(message, args);
                }
                catch (Exception exception)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(exception);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Logs a warning message.
        /// </summary>
        /// <param name="messageFunc">The message.</param>
        public void Warn(Func<string> messageFunc)
        {
            // This method neither checks levels nor calls the delegate; each target decides both.
            List<Exception> lastExceptions = null;

            // Warn on all the underlying loggers
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Warn(messageFunc);
                }
                catch (Exception exception)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(exception);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Logs a warning message and exception.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception.</param>
        public void Warn(string message, Exception exception)
        {
            // If every target throws, the aggregate holds one inner exception per target.
            List<Exception> lastExceptions = null;

            // Warn on all the underlying loggers
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Warn(message, exception);
                }
                catch (Exception e)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(e);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Logs a warning message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Warn(string message)
        {
            // For example, with three targets where the second throws, the first and third still
            // write and the aggregate holds one inner exception.
            List<Exception> lastExceptions = null;

            // Warn on all the underlying loggers
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Warn(message);
                }
                catch (Exception exception)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(exception);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Logs a formatted warning message.
        /// </summary>
        /// <param name="message">The string format which is logged</param>
        /// <param name="args">The objects inserted into message</param>
        public void Warn(string message, params object[] args)
        {
            // Same per-target formatting as the other params overloads; nothing is formatted here.
            List<Exception> lastExceptions = null;

            // Warn on all the underlying loggers
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Warn(message, args);
                }
                catch (Exception exception)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(exception);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Logs an error message.
        /// </summary>
        /// <param name="messageFunc">The message.</param>
        public void Error(Func<string> messageFunc)
        {
            // The delegate may run once per enabled target, so it should not hold side effects
            // that must happen exactly once.
            List<Exception> lastExceptions = null;

            // error on all the underlying loggers
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Error(messageFunc);
                }
                catch (Exception exception)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(exception);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Logs an error message and exception.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception.</param>
        public void Error(string message, Exception exception)
        {
            // The AggregateException is thrown from the logging call itself, so a caller logging
            // inside a catch block can get a new exception there.
            List<Exception> lastExceptions = null;

            // error on all the underlying loggers
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Error(message, exception);
                }
                catch (Exception e)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(e);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Logs an error message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Error(string message)
        {
            // Targets that have Error disabled still receive the call; filtering is left to each
            // target.
            List<Exception> lastExceptions = null;

            // error on all the underlying loggers
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Error(message);
                }
                catch (Exception exception)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(exception);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Logs a formatted error message.
        /// </summary>
        /// <param name="message">The string format which is logged</param>
        /// <param name="args">The objects inserted into message</param>
        public void Error(string message, params object[] args)
        {
            // Formatting is left to each target, as in the other params overloads.
            List<Exception> lastExceptions = null;

            // error on all the underlying loggers
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Error(message, args);
                }
                catch (Exception exception)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(exception);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Logs a fatal error message.
        /// </summary>
        /// <param name="messageFunc">The message.</param>
        public void Fatal(Func<string> messageFunc)
        {
            // Fatal gets no special handling here; failures are aggregated exactly as for lower
            // levels.
            List<Exception> lastExceptions = null;

            // fatal on all the underlying loggers
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Fatal(messageFunc);
                }
                catch (Exception exception)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(exception);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Logs a fatal error message and exception.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception.</param>
        public void Fatal(string message, Exception exception)
        {
            // The exception argument is passed on unchanged, and target failures are caught as e.
            List<Exception> lastExceptions = null;

            // fatal on all the underlying loggers
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Fatal(message, exception);
                }
                catch (Exception e)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(e);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Logs a fatal error message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Fatal(string message)
        {
            // All targets are tried before any failure is reported.
            List<Exception> lastExceptions = null;

            // fatal on all the underlying loggers
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Fatal(message);
                }
                catch (Exception exception)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(exception);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Logs a formatted fatal error message.
        /// </summary>
        /// <param name="message">The string format which is logged</param>
        /// <param name="args">The objects inserted into message</param>
        public void Fatal(string message, params object[] args)
        {
            // The args array is shared by all targets.
            List<Exception> lastExceptions = null;

            // fatal on all the underlying loggers
            foreach (var logger in loggers)
            {
                try
                {
                    logger.Fatal(message, args);
                }
                catch (Exception exception)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(exception);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// The level is forwarded unchanged, so one call site can log at a level computed at
        /// runtime. Level checks stay with the targets.
        /// </summary>
        public void Log(LogLevel level, Func<string> messageFunc)
        {
            List<Exception> lastExceptions = null;

            foreach (var logger in loggers)
            {
                try
                {
                    logger.Log(level, messageFunc);
                }
                catch (Exception exception)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(exception);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Same collection rule as the level-named overloads: every target is tried, then failures
        /// are thrown together.
        /// </summary>
        public void Log(LogLevel level, string message, Exception exception)
        {
            List<Exception> lastExceptions = null;

            foreach (var logger in loggers)
            {
                try
                {
                    logger.Log(level, message, exception);
                }
                catch (Exception e)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(e);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Chosen over the params overload when no arguments follow the message.
        /// </summary>
        public void Log(LogLevel level, string message)
        {
            List<Exception> lastExceptions = null;

            foreach (var logger in loggers)
            {
                try
                {
                    logger.Log(level, message);
                }
                catch (Exception exception)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(exception);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Logs a formatted message.
        /// </summary>
        /// <param name="message">The string format which is logged</param>
        /// <param name="args">The objects inserted into message</param>
        public void Log(LogLevel level, string message, params object[] args)
        {
            // Each target formats message with args on its own.
            List<Exception> lastExceptions = null;

            foreach (var logger in loggers)
            {
                try
                {
                    logger.Log(level, message, args);
                }
                catch (Exception exception)
                {
                    if (lastExceptions == null)
                    {
                        lastExceptions = new List<Exception>();
                    }

                    lastExceptions.Add(exception);
                }
            }

            if (lastExceptions != null && lastExceptions.Count > 0)
            {
                throw new AggregateException("An error occurred while writing to logger(s).", lastExceptions);
            }
        }

        /// <summary>
        /// Appends, keeping target order equal to provider registration order. The factory calls
        /// this while holding its lock.
        /// </summary>
        internal void AddLogger(ILogger providerLogger) => loggers = new List<ILogger>(loggers) { providerLogger };
    }
}
