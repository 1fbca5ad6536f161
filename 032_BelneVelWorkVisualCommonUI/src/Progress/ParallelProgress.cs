/*
 * Splits one progress reporter among tasks that run at the same time. CreateProgress registers a
 * child at 0 percent. Each child's Progress call stores its value under a lock and forwards the
 * mean of all children to the parent. Every child reads and writes the parent's Canceled flag.
 */
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.WorkVisualCommonUI.Progress
{
    /// <summary>
    /// Hands out child reporters for work running side by side; the parent shows the average of
    /// the children's percentages. Cancelling is shared with the parent.
    /// </summary>
    public class ParallelProgress
    {
        private readonly IProgressReporter parent;
        /// <summary>
        /// Holds the last percentage reported by each child. A child that has not reported yet
        /// counts as 0, so adding a child lowers the mean.
        /// </summary>
        private readonly Dictionary<IProgressReporter, double> children = new Dictionary<IProgressReporter, double>();
        private readonly object childrenLock = new object();

        public ParallelProgress(IProgressReporter parent)
        {
            this.parent = parent;
        }

        public IProgressReporter CreateProgress()
        {
            lock (childrenLock)
            {
                var child = new Child(this);
                children.Add(child, 0.0);
                return child;
            }
        }

        private void Report(Child child, double progressPercentage, object userState)
        {
            double total;
            lock (childrenLock)
            {
                children[child] = progressPercentage;
                // Takes the mean over all children: with two children at 50 and 100, the parent
                // gets 75. The count is never zero here, because the reporting child is already in
                // the dictionary.
                total = children.Values.Sum() / children.Count;
            }

            // Runs after the lock is released, so the parent's handler never runs while the lock
            // is held. Reports from two children can therefore reach the parent in either order.
            parent.Progress(total, userState);
        }

        private class Child : IProgressReporter
        {
            private readonly ParallelProgress owner;

            public Child(ParallelProgress owner)
            {
                this.owner = owner;
            }

            public bool Canceled
            {
                get { return owner.parent.Canceled; }
                set { owner.parent.Canceled = value; }
            }

            public void Progress(double progressPercentage, object userState)
            {
                owner.Report(this, progressPercentage, userState);
            }

            public void Dispose()
            {
            }
        }
    }
}
