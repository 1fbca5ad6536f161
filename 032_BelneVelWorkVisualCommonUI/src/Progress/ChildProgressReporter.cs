/*
 * Wraps a parent reporter for one stage of a longer job: progress is rescaled into the stage's
 * slice, while cancellation reads and writes the parent's own flag.
 */
namespace BelneVel.WorkVisualCommonUI.Progress
{
    /// <summary>
    /// Maps 0..100 of a part of the work onto the range start..end of the parent reporter.
    /// </summary>
    public class ChildProgressReporter : IProgressReporter
    {
        private readonly IProgressReporter parent;
        private readonly double start;
        private readonly double end;

        public ChildProgressReporter(IProgressReporter parent, int start, int end)
        {
            this.parent = parent;
            this.start = start;
            this.end = end;
        }

        public bool Canceled
        {
            get { return parent.Canceled; }
            set { parent.Canceled = value; }
        }

        public void Progress(double progressPercentage, object userState)
        {
            // With start 20 and end 60, a child report of 50 gives 20 + 40 * 50 / 100 = 40; values
            // outside 0..100 are not clamped.
            parent.Progress(start + (end - start) * progressPercentage / 100.0, userState);
        }

        /// <summary>
        /// Leaves the parent undisposed, so it keeps reporting after this stage.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
