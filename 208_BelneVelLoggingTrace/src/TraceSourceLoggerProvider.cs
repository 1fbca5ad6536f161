/*
 * Hands out TraceSourceLoggers over trace sources that are cached by name. A category is used as
 * the name directly, while a type is first passed through a resolver, which by default returns the
 * type's assembly name.
 */
namespace BelneVel.Logging.Trace
{
    using System;
    using System.Collections.Concurrent;
    using System.Diagnostics;
    using System.Reflection;

    /// <summary>
    /// LoggerProvider using <see cref="TraceSource"/> for instances.
    /// </summary>
    public class TraceSourceLoggerProvider : ILoggerProvider
    {
        /// <summary>
        /// The cache is static, so every provider asking for the same name gets the same
        /// TraceSource.
        /// </summary>
        private static readonly ConcurrentDictionary<string, TraceSource> Sources = new ConcurrentDictionary<string, TraceSource>();

        private readonly Func<Type, string> nameResolver;

        public TraceSourceLoggerProvider(Func<Type, string> nameResolver)
        {
            this.nameResolver = nameResolver ?? throw new ArgumentNullException(nameof(nameResolver));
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
            return GetLoggerByName(nameResolver(type));
        }

        private static string AssemblyNameResolver(Type type)
        {
            return type.GetTypeInfo().Assembly.GetName().Name;
        }

        private static TraceSourceLogger GetLoggerByName(string categoryName)
        {
            // Each call wraps the cached source in a new logger. A source is created once per name
            // with all levels enabled, and a null name throws from the dictionary.
            return new TraceSourceLogger(Sources.GetOrAdd(categoryName, t => new TraceSource(t, SourceLevels.All)));
        }
    }
}
