/*
 * Plugs log4net into an ILoggerFactory: AddLog4Net registers a provider that wraps a log4net
 * logger in a new Log4NetLogger on each request.
 */
using log4net;
using System;

namespace Landalia.Logging.Log4Net
{
    public static class LoggerFactoryExtensions
    {
        /// <summary>
        /// Returns the same factory so calls can be chained.
        /// </summary>
        public static ILoggerFactory AddLog4Net(this ILoggerFactory factory)
        {
            factory.AddProvider(new Log4NetLoggerProvider());
            return factory;
        }
    }
    public sealed class Log4NetLoggerProvider : ILoggerProvider, IDisposable
    {
        public ILogger GetLogger(string categoryName)
        {
            // Uses the log4net repository of this library's assembly.
            return new Log4NetLogger(LogManager.GetLogger(typeof(Log4NetLogger).Assembly, categoryName));
        }

        public ILogger GetLogger(Type type)
        {
            // log4net names this logger after the type's full name.
            return new Log4NetLogger(LogManager.GetLogger(type));
        }

        public void Dispose()
        {
            // Do nothing
        }
    }
}
