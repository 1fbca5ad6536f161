/*
 * Writes log entries to a TraceSource by turning the library's log levels into trace event types.
 * Both Log overloads and IsEnabled use the same level mapping, so a level with no mapping is
 * reported as disabled and its messages are dropped.
 */
namespace BelneVel.Logging.Trace
{
    using System;
    using System.Diagnostics;
    using Loggers;

    public class TraceSourceLogger : LoggerBase
    {
        private readonly TraceSource traceSource;

        internal TraceSourceLogger(TraceSource traceSource)
        {
            this.traceSource = traceSource ?? throw new ArgumentNullException(nameof(traceSource));
        }

        internal TraceSource Source => traceSource;

        public override bool IsEnabled(LogLevel level)
        {
            TraceEventType? e = GetLevel(level);

            if (e == null) return false;

            // The source's switch makes the decision: Warn maps to Warning and passes a switch set
            // to Warning, while Debug maps to Verbose and does not.
            return traceSource.Switch.ShouldTrace(e.Value);
        }

        public override void Log(LogLevel level, string message, Exception exception)
        {
            // The exception's string form goes on its own line; a null exception leaves an empty
            // trailing line.
            Log(level, $"{message}{Environment.NewLine}{exception}");
        }

        public override void Log(LogLevel level, string message)
        {
            TraceEventType? e = GetLevel(level);

            if (e == null) return;

            traceSource.TraceEvent(e.Value, 0, message);
            // Flushing after each event pushes it through the source's listeners right away.
            traceSource.Flush();
        }

        private TraceEventType? GetLevel(LogLevel level)
        {
            switch (level)
            {
                case LogLevel.Fatal:
                    return TraceEventType.Critical;
                case LogLevel.Error:
                    return TraceEventType.Error;
                case LogLevel.Warn:
                    return TraceEventType.Warning;
                case LogLevel.Info:
                    return TraceEventType.Information;
                case LogLevel.Trace:
                // Trace and Debug both become Verbose, so the output cannot tell them apart.
                case LogLevel.Debug:
                    return TraceEventType.Verbose;
                default:
                    return null;
            }
        }
    }
}
