/*
 * A text writer trace listener that prints LogEntry data as one line built by its Formatter, which
 * is a TextFormatter unless replaced. All other data goes to the standard listener.
 */
namespace BelneVel.CoreUtil.Logging.TraceListeners
{
    using System.Diagnostics;
    using System.IO;

    using BelneVel.CoreUtil.Logging.Formatter;

    /// <summary>
    /// Writes log entries formatted as text lines to a writer (a log file).
    /// </summary>
    public class TextWriterTraceListener : System.Diagnostics.TextWriterTraceListener
    {
        public TextWriterTraceListener()
        {
        }

        public TextWriterTraceListener(string fileName)
            : base(fileName)
        {
        }

        public TextWriterTraceListener(TextWriter writer)
            : base(writer)
        {
        }

        public ILogFormatter Formatter { get; set; } = new TextFormatter();

        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
        {
            // The filter is asked the same question the base class would ask; a rejected entry
            // goes on to the base, which checks the filter again and writes nothing.
            if (data is LogEntry logEntry && (this.Filter == null || this.Filter.ShouldTrace(eventCache, source, eventType, id, null, null, data, null)))
            {
                this.WriteLine(this.Formatter.Format(logEntry));
                return;
            }

            base.TraceData(eventCache, source, eventType, id, data);
        }
    }
}
