/*
 * Times a using block: the stopwatch starts when the object is created. Dispose writes "<name>
 * took N ms" at Verbose level to the Debug category, titled with the name.
 */
namespace BelneVel.CoreUtil.MultiThreading
{
    using System;
    using System.Diagnostics;

    using BelneVel.CoreUtil.Logging;

    /// <summary>
    /// Traces how long the enclosed using block took.
    /// </summary>
    public sealed class ExecutionTimer : IDisposable
    {
        private readonly string activityName;
        private readonly Stopwatch stopwatch = Stopwatch.StartNew();

        public ExecutionTimer(string activityName)
        {
            this.activityName = activityName;
        }

        public void Dispose()
        {
            // A second Dispose writes the same elapsed time again.
            this.stopwatch.Stop();
            DebugLogger.Write(LoggerFactory.TraceCategory, this.activityName + " took " + this.stopwatch.ElapsedMilliseconds + " ms", 0, TraceEventType.Verbose, this.activityName);
        }
    }
}
