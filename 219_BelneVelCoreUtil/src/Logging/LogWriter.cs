namespace BelneVel.CoreUtil.Logging
{
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    /// Hands log entries to the trace source of each of their categories. A category that was not
    /// registered gets a trace source of its name, so the application configuration can add
    /// listeners to it.
    /// </summary>
    internal static class LogWriter
    {
        private static readonly Dictionary<string, TraceSource> Sources = new Dictionary<string, TraceSource>();

        public static void Register(TraceSource traceSource)
        {
            lock (Sources)
            {
                Sources[traceSource.Name] = traceSource;
            }
        }

        public static void Write(LogEntry entry)
        {
            foreach (var category in entry.Categories)
            {
                var source = GetSource(category ?? string.Empty);
                source.TraceData(entry.Severity, entry.EventId, entry);
                source.Flush();
            }
        }

        private static TraceSource GetSource(string category)
        {
            lock (Sources)
            {
                if (!Sources.TryGetValue(category, out var source))
                {
                    source = new TraceSource(category, SourceLevels.All);
                    Sources[category] = source;
                }

                return source;
            }
        }
    }
}
