namespace BelneVel.CoreUtil.Logging
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Traces a begin line to a trace source when created and an end line with the elapsed time when
    /// closed or disposed (once).
    /// </summary>
    public sealed class TraceBracket : IDisposable
    {
        private LogBracket bracket;

        public TraceBracket(TraceSource traceSource, string name, string message = null)
        {
            this.bracket = new LogBracket(t => traceSource.TraceEvent(TraceEventType.Verbose, 0, t), message == null ? name : name + ": " + message);
        }

        public void Close()
        {
            this.bracket?.Dispose();
            this.bracket = null;
        }

        public void Dispose()
        {
            this.Close();
        }
    }
}
