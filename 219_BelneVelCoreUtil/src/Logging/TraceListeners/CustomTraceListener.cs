namespace BelneVel.CoreUtil.Logging.TraceListeners
{
    using System.Diagnostics;

    using BelneVel.CoreUtil.Logging.Formatter;

    /// <summary>
    /// Base of the product's own trace listeners: a log entry is written as one line through the
    /// formatter, other data as its text.
    /// </summary>
    public abstract class CustomTraceListener : TraceListener
    {
        public virtual ILogFormatter Formatter { get; set; }

        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
        {
            if (!this.Filter?.ShouldTrace(eventCache, source, eventType, id, null, null, data, null) ?? false)
            {
                return;
            }

            if (data is LogEntry logEntry)
            {
                this.WriteLine(this.Formatter != null ? this.Formatter.Format(logEntry) : logEntry.Message);
            }
            else
            {
                this.WriteLine(data?.ToString());
            }
        }
    }
}
