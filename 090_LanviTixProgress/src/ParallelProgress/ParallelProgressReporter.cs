/*
 * Splits one parent reporter among parallel workers. Each call to GetChildProgress registers a
 * child at 0 and returns it. Each child report replaces that child's value and sends the parent
 * the plain average of all registered children, together with that child's status. Reports made
 * directly on this object skip the average and go straight to the parent. The dictionary is
 * guarded by one lock, and the parent is called outside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanviTix.Progress.ParallelProgress
{
    public class ParallelProgressReporter : IProgressReporter
    {
        private readonly Dictionary<IProgressReporter, double> childReporters =
            new Dictionary<IProgressReporter, double>(5);

        private readonly    object             childReportersLock = new object();
        private readonly IProgressReporter parentProgress;

        public ParallelProgressReporter(IProgressReporter parentProgress)
        {
            this.parentProgress = parentProgress ?? throw new ArgumentNullException("parentProgress");
        }

        public void Report(ProgressData value)
        {
            parentProgress.Report(value);
        }

        public void Report(double percentage)
        {
            parentProgress.Report(percentage);
        }

        public void Report(string status)
        {
            parentProgress.Report(status);
        }

        public void Report(string status, double percentage)
        {
            parentProgress.Report(status, percentage);
        }

        public void Report(string title, string status)
        {
            parentProgress.Report(title, status);
        }

        public void Report(string title, string status, double percentage)
        {
            parentProgress.Report(title, status, percentage);
        }

        public IProgressReporter GetChildProgress()
        {
            lock (childReportersLock) {
                ParallelChildProgressReporter progressReporter =
                    new ParallelChildProgressReporter(this);
                // A child joins the average at 0, so registering one after others have reported
                // lowers the next total.
                childReporters.Add(progressReporter, 0.0);
                return progressReporter;
            }
        }

        internal void Report(ParallelChildProgressReporter childReporter, string status, double percentage)
        {
            double result;
            // Storing and averaging under the same lock keeps a concurrent GetChildProgress or
            // child report from changing the dictionary in the middle of the sum.
            lock (childReportersLock) {
                childReporters[childReporter] = percentage;
                result                        = ComputeTotalPercentage();
            }

            parentProgress.Report(status, result);
        }

        private double ComputeTotalPercentage()
        {
            // The caller's indexer set adds the child if it is absent, so Count is at least one
            // here; for example, two children at 0.5 and 0 give 0.25.
            return childReporters.Values.Sum() / childReporters.Count;
        }
    }
}
