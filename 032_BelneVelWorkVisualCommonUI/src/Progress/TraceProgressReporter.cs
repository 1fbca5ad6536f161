using System.Diagnostics;

namespace BelneVel.WorkVisualCommonUI.Progress
{
    /// <summary>
    /// Progress reporter for runs without a user interface: each report is written to the trace.
    /// </summary>
    public class TraceProgressReporter : IProgressReporter
    {
        public bool Canceled { get; set; }

        public void Progress(double progressPercentage, object userState)
        {
            Trace.WriteLine(string.Format("{0:0}% {1}", progressPercentage, userState));
        }

        public void Dispose()
        {
        }
    }
}
