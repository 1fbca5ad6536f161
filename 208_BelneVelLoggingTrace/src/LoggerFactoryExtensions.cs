/*
 * Adds a provider to a logger factory whose loggers write to System.Diagnostics trace sources, and
 * returns the same factory so calls can be chained.
 */
namespace BelneVel.Logging.Trace
{
    using System;

    public static class LoggerFactoryExtensions
    {
        public static ILoggerFactory AddTraceLogger(this ILoggerFactory factory)
        {
            factory.AddProvider(new TraceSourceLoggerProvider());
            return factory;
        }

        /// <summary>
        /// The resolver turns a requested type into a trace source name.
        /// </summary>
        public static ILoggerFactory AddTraceLogger(this ILoggerFactory factory, Func<Type, string> nameResolver)
        {
            factory.AddProvider(new TraceSourceLoggerProvider(nameResolver));
            return factory;
        }
    }
}
