/*
 * Sends LogLevel calls to one System.Diagnostics.TraceSource by mapping each level to a
 * TraceEventType and letting the source's switch decide what is written. IsEnabled and both Log
 * overloads use the same mapping, so any level without a mapping reports disabled and is dropped.
 */
using Landalia.Logging.Loggers;
using System;
using System.Diagnostics;

namespace Landalia.Logging.Trace
{
    public class TraceSourceLogger : LoggerBase
    {
        private readonly System.Diagnostics.TraceSource traceSource;

        /// <summary>
        /// Null is rejected here, so later methods can use the source without checks.
        /// </summary>
        internal TraceSourceLogger(System.Diagnostics.TraceSource traceSource)
        {
            if (traceSource == null)
                throw new ArgumentNullException("traceSource");

            this.traceSource = traceSource;
        }

        internal System.Diagnostics.TraceSource Source
        {
            get { return traceSource; }
        }
              

        public override bool IsEnabled(LogLevel level)
        {
            TraceEventType? traceEventType = GetLevel(level);

            if (traceEventType == null)
                return false;

            return traceSource.Switch.ShouldTrace(traceEventType.Value);
        }

        public override void Log(LogLevel level, string message, Exception exception)
        {
            // The exception is appended after a line break. A null exception formats as empty,
            // which leaves the message followed by a trailing newline.
            Log(level, string.Format("{0}{1}{2}", message, Environment.NewLine, exception));
        }

        public override void Log(LogLevel level, string message)
        {
            TraceEventType? traceEventType = GetLevel(level);

            if (traceEventType == null)
                return;

            traceSource.TraceEvent(traceEventType.Value, 0, message);
            // Flushing after each event sends it to the listeners immediately.
            traceSource.Flush();
        }
        private TraceEventType? GetLevel(LogLevel level)
        {
            switch (level)
            {
                case LogLevel.Critical:
                    return TraceEventType.Critical;
                case LogLevel.Error:
                    return TraceEventType.Error;
                case LogLevel.Warning:
                    return TraceEventType.Warning;
                case LogLevel.Informational:
                    return TraceEventType.Information;
                case LogLevel.Debug:
                // Debug and Trace both become Verbose, so a switch cannot tell them apart.
                case LogLevel.Trace:
                    return TraceEventType.Verbose;
                default:
                    return null;
            }
        }
    }
}
