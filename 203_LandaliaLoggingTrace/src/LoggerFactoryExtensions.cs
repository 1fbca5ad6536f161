/*
 * Registers a TraceSourceLoggerProvider on a logger factory, using either the default
 * assembly-name resolver or a caller-supplied type-to-name resolver, and returns the same factory
 * for chaining.
 */
using System;

namespace Landalia.Logging.Trace
{
    public static class LoggerFactoryExtensions
    {
        public static ILoggerFactory AddTraceLogger(this ILoggerFactory factory)
        {
            factory.AddProvider(new TraceSourceLoggerProvider());

            return factory;
        }

        public static ILoggerFactory AddTraceLogger(
            this ILoggerFactory factory,
            Func<Type, string> nameResolver)
        {
            factory.AddProvider(new TraceSourceLoggerProvider(nameResolver));

            return factory;
        }
    }
}
