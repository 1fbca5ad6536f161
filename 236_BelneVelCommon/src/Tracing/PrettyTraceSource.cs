using System;
using System.Diagnostics;
using System.Globalization;

namespace BelneVel.Common.Tracing
{
    /// <summary>
    /// A <see cref="TraceSource"/> with short calls for the common cases: formatted lines, errors,
    /// exceptions and timed brackets. Listeners and level come from the system.diagnostics section of the
    /// configuration file (sources by name); without an entry the source traces warnings and errors.
    /// </summary>
    public class PrettyTraceSource : TraceSource
    {
        public PrettyTraceSource(string name)
            : base(name, SourceLevels.Warning)
        {
        }

        public void WriteLine(string message)
        {
            this.TraceEvent(TraceEventType.Information, 0, message);
        }

        public void WriteLine(string format, params object[] args)
        {
            this.WriteLine(TraceEventType.Information, format, args);
        }

        public void WriteLine(TraceEventType eventType, string format, params object[] args)
        {
            if (args == null || args.Length == 0)
            {
                this.TraceEvent(eventType, 0, format);
            }
            else
            {
                this.TraceEvent(eventType, 0, string.Format(CultureInfo.InvariantCulture, format, args));
            }
        }

        public void WriteError(string message)
        {
            this.TraceEvent(TraceEventType.Error, 0, message);
        }

        public void WriteException(Exception exception)
        {
            this.WriteException(exception, true);
        }

        /// <param name="isError">Trace as error; otherwise as warning (an exception that was expected and handled).</param>
        public void WriteException(Exception exception, bool isError)
        {
            this.TraceEvent(isError ? TraceEventType.Error : TraceEventType.Warning, 0, exception == null ? "(null exception)" : exception.ToString());
        }

        /// <param name="isError">Trace as error; otherwise as warning.</param>
        /// <param name="format">Context written before the exception.</param>
        public void WriteException(Exception exception, bool isError, string format, params object[] args)
        {
            string context = args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
            this.TraceEvent(isError ? TraceEventType.Error : TraceEventType.Warning, 0, context + Environment.NewLine + exception);
        }

        /// <summary>
        /// Traces the start of an operation and, when the returned object is disposed, its duration.
        /// </summary>
        public PerformanceLogBracket OpenPerformanceLogBracket(string operation)
        {
            return new PerformanceLogBracket(this, operation);
        }
    }
}
