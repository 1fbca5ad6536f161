/*
 * Forwards listener output to a trace source. Write pieces are buffered until WriteLine completes
 * the line, which goes out as one Information event, and trace events pass through with their type
 * and id.
 */
using System.Diagnostics;
using System.Text;

namespace BelneVel.Common.Tracing
{
    /// <summary>
    /// Listener that passes everything written to it (e.g. System.Diagnostics.Trace output) on to a trace source.
    /// </summary>
    public class RoutingTraceListener : TraceListener
    {
        private readonly TraceSource target;
        private readonly StringBuilder pending = new StringBuilder();

        public RoutingTraceListener(TraceSource target)
        {
            this.target = target;
        }

        public override void Write(string message)
        {
            // The buffer also serves as the lock, so concurrent writers cannot interleave inside
            // the builder; text written without a later WriteLine is never sent.
            lock (this.pending)
            {
                this.pending.Append(message);
            }
        }

        public override void WriteLine(string message)
        {
            string line;
            lock (this.pending)
            {
                line = this.pending.Append(message).ToString();
                this.pending.Clear();
            }
            this.target.TraceEvent(TraceEventType.Information, 0, line);
        }

        /// <summary>
        /// The incoming source name and event cache are dropped, and the target source's own name
        /// and switch apply instead.
        /// </summary>
        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
        {
            this.target.TraceEvent(eventType, id, message);
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
        {
            this.target.TraceEvent(eventType, id, format, args);
        }
    }
}
