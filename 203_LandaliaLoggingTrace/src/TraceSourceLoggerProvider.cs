/*
 * Hands out TraceSourceLogger instances keyed by category name. A type is turned into a name by a
 * configurable function, which defaults to the type's assembly simple name. Trace sources live in
 * a static dictionary, so every provider and logger for one name shares a single source.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;

namespace Landalia.Logging.Trace
{
    public class TraceSourceLoggerProvider : ILoggerProvider, IDisposable
    {
        private static readonly ConcurrentDictionary<string, TraceSource> Sources =
            new ConcurrentDictionary<string, TraceSource>();

        private readonly Func<Type, string> nameResolver;

        public TraceSourceLoggerProvider(Func<Type, string> nameResolver)
        {
            if (nameResolver == null)
                throw new ArgumentNullException("nameResolver");

            this.nameResolver = nameResolver;
        }

        public TraceSourceLoggerProvider() : this(AssemblyNameResolver)
        {
        }

        public void Dispose()
        {
        }

        public ILogger GetLogger(string categoryName)
        {
            return GetLoggerByName(categoryName);
        }

        public ILogger GetLogger(Type type)
        {
            string categoryName = nameResolver(type);

            return GetLoggerByName(categoryName);
        }

        private static string AssemblyNameResolver(Type type)
        {
            AssemblyName assemblyName = type.GetTypeInfo().Assembly.GetName();

            return assemblyName.Name;
        }

        private static TraceSourceLogger GetLoggerByName(string categoryName)
        {
            // New sources start with their switch Off, so their loggers report disabled unless
            // that level is set higher. Each call wraps the shared source in a new logger.
            TraceSource traceSource = Sources.GetOrAdd(categoryName,
                t => new TraceSource(t, SourceLevels.Off));

            return new TraceSourceLogger(traceSource);
        }
    }
}
