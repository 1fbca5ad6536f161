using System;

namespace LanviTix.Progress.ParallelProgress
{
    /// <summary>
    /// Hands every report to its parent ParallelProgressReporter as this child's share; title is
    /// dropped and a missing percentage means 0.
    /// </summary>
    internal class ParallelChildProgressReporter : IProgressReporter
    {
        private readonly ParallelProgressReporter parentProgressReporter;

        public ParallelChildProgressReporter(ParallelProgressReporter parentProgressReporter)
        {
            this.parentProgressReporter =
                parentProgressReporter ?? throw new ArgumentNullException("parentProgressReporter");
        }

        /// <summary>
        /// Each overload records this child's percentage with the parent, which reports the average
        /// of all its children.
        /// </summary>
        public void Report(ProgressData value)
        {
            parentProgressReporter.Report(this, value.Status, value.Percentage);
        }

        public void Report(double percentage)
        {
            parentProgressReporter.Report(this, null, percentage);
        }

        public void Report(string status)
        {
            parentProgressReporter.Report(this, status, 0);
        }

        public void Report(string status, double percentage)
        {
            parentProgressReporter.Report(this, status, percentage);
        }

        public void Report(string title, string status)
        {
            parentProgressReporter.Report(this, status, 0);
        }

        public void Report(string title, string status, double percentage)
        {
            parentProgressReporter.Report(this, status, percentage);
        }
    }
}
