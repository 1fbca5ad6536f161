namespace BelneVel.CoreUtil.Logging
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Traces the start and the end (with its duration) of an activity enclosed in a using block.
    /// </summary>
    public sealed class MonitoredActivity : IDisposable
    {
        private readonly IDisposable bracket;

        public MonitoredActivity(string activityName)
        {
            this.bracket = new LogBracket(t => DebugLogger.Write(LoggerFactory.TraceCategory, t, 0, TraceEventType.Verbose, activityName), activityName);
        }

        public void Dispose()
        {
            this.bracket.Dispose();
        }
    }
}
