namespace BelneVel.CoreUtil.Logging.TraceListeners
{
    using System.IO;

    using BelneVel.CoreUtil.Logging.Formatter;

    /// <summary>
    /// Writes log entries, formatted as text lines, to a log file.
    /// </summary>
    public class FlatFileTraceListener : TextWriterTraceListener
    {
        public FlatFileTraceListener(TextWriter writer, ILogFormatter formatter)
            : base(writer)
        {
            this.Formatter = formatter;
        }

        public FlatFileTraceListener(TextWriter writer, string name, ILogFormatter formatter)
            : this(writer, formatter)
        {
            this.Name = name;
        }
    }
}
