using System;

namespace LanviTix.Progress.ParallelProgress
{
    /// <summary>
    /// Hands every report straight to its parent ParallelProgressReporter using the public
    /// overloads.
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
        /// The public overloads pass to the parent reporter without updating this child's recorded
        /// share.
        /// </summary>
        public void Report(ProgressData value)
        {
            parentProgressReporter.Report(value);
        }

        public void Report(double percentage)
        {
            parentProgressReporter.Report(percentage);
        }

        public void Report(string status)
        {
            parentProgressReporter.Report(status);
        }

        public void Report(string status, double percentage)
        {
            parentProgressReporter.Report(status, percentage);
        }

        public void Report(string title, string status)
        {
            parentProgressReporter.Report(title, status);
        }

        public void Report(string title, string status, double percentage)
        {
            parentProgressReporter.Report(title, status, percentage);
        }
    }
}
