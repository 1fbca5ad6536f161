/*
 * Adapts an IProgressReporter to ISyncProgress by forwarding each call and the Canceled flag
 * unchanged. Disposing the adapter disposes the wrapped reporter, so the adapter owns it. A null
 * reporter is accepted here and only fails on first use.
 */
using System;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkVisualCommonUI.Progress;

namespace BelneVel.WorkOnlineWorkVisual
{
    public class ProgressAdapter : ISyncProgress
    {
        private readonly IProgressReporter reporter;

        public ProgressAdapter(IProgressReporter reporter)
        {
            this.reporter = reporter;
        }

        public void Dispose()
        {
            reporter.Dispose();
        }

        public void Progress(double progressPercentage, object userState)
        {
            reporter.Progress(progressPercentage, userState);
        }

        public bool Canceled
        {
            get { return reporter.Canceled; }
            set { reporter.Canceled = value; }
        }
    }
}
