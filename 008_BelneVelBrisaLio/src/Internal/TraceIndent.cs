namespace BelneVel.BrisaLio.Internal
{
    using System;
    using System.Diagnostics;
    using System.Globalization;

    /// <summary>
    /// Defines the TraceIndent class.
    /// </summary>
    public class TraceIndent : IDisposable
    {
        /// <summary>
        /// Each instance raises the trace indent level once and lowers it on Dispose. Dispose it
        /// exactly once, usually with using, to keep levels balanced.
        /// </summary>
        private DateTime start;
        private string message = "";

        /// <summary>
        /// Initializes a new instance of the TraceIndent class.
        /// </summary>
        public TraceIndent()
        {
            this.start = DateTime.Now;
            Trace.Indent();
        }

        /// <summary>
        /// Initializes a new instance of the TraceIndent class.
        /// </summary>
        /// <param name="format">The message to write.</param>
        /// <param name="args">Arguments for the formatted message.</param>
        public TraceIndent(string format, params object[] args)
        {
            this.message = string.Format(CultureInfo.InvariantCulture, format, args);
            // The heading is written before indenting so it sits at the outer level. Timing starts
            // after the heading is written.
            Tracing.BrisaLioInfoLine("{0}", this.message);
            this.start = DateTime.Now;
            Trace.Indent();
        }

        /// <summary>
        /// Dispose call.
        /// </summary>
        /// <param name="disposing">The indicator of disposing.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The parameterless constructor leaves the message empty, so disposing only undoes
                // the indent.
                if (!string.IsNullOrEmpty(this.message))
                {
                    // The elapsed time is a TimeSpan, for example "[00:00:01.2500000] for (Load)".
                    Tracing.BrisaLioInfoLine("\t[{0}] for ({1})", DateTime.Now - this.start, this.message);
                }

                Trace.Unindent();
            }
        }

        /// <summary>
        /// Dispose the TraceIndent.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
