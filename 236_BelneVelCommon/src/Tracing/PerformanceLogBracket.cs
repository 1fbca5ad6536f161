/*
 * Traces a verbose Begin line when it is created and an End line with the elapsed milliseconds
 * when it is disposed, so a using block around an operation logs its duration.
 */
using System;
using System.Diagnostics;
using System.Globalization;

namespace BelneVel.Common.Tracing
{
    /// <summary>
    /// Traces the start of an operation and, when disposed, its duration.
    /// </summary>
    public sealed class PerformanceLogBracket : IDisposable
    {
        private readonly PrettyTraceSource owner;
        private readonly string operation;
        /// <summary>
        /// Field initializers run before the constructor body, so the measured time includes the
        /// Begin trace.
        /// </summary>
        private readonly Stopwatch watch = Stopwatch.StartNew();
        private bool closed;

        internal PerformanceLogBracket(PrettyTraceSource owner, string operation)
        {
            this.owner = owner;
            this.operation = operation;
            owner.TraceEvent(TraceEventType.Verbose, 0, "Begin " + operation);
        }

        public void Dispose()
        {
            // Repeated Dispose calls trace the end only once.
            if (!this.closed)
            {
                this.closed = true;
                this.owner.TraceEvent(TraceEventType.Verbose, 0, string.Format(CultureInfo.InvariantCulture, "End {0} ({1} ms)", this.operation, this.watch.ElapsedMilliseconds));
            }
        }
    }
}
