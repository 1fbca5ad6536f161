using System.Collections.Generic;

namespace BelneVel.Common.Tracing
{
    /// <summary>
    /// Hands out one <see cref="PrettyTraceSource"/> per name, so that all users of a name share its listeners and level.
    /// </summary>
    public static class TraceSourceFactory
    {
        private static readonly Dictionary<string, PrettyTraceSource> sources = new Dictionary<string, PrettyTraceSource>();

        public static PrettyTraceSource GetSource(string name)
        {
            lock (sources)
            {
                PrettyTraceSource source;
                if (!sources.TryGetValue(name, out source))
                {
                    sources[name] = source = new PrettyTraceSource(name);
                }
                return source;
            }
        }
    }
}
