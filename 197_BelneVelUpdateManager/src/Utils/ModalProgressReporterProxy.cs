/*
 * Exposes ModalProgressReporter through the IProgressBar interface; the explicit interface members
 * only forward to the base-class methods, so the reporter's own behavior is kept.
 */
using System;
using BelneVel.WorkVisualCommonUI.Progress;

namespace BelneVel.UpdateManager.Utils
{
    public class ModalProgressReporterProxy : ModalProgressReporter, IProgressBar
    {
        public ModalProgressReporterProxy(string headerText, ProgressDialogSettings settings)
            : base(headerText, settings)
        {
        }

        bool IProgressBar.CancelRequested()
        {
            return base.CancelRequested();
        }

        ProgressResult IProgressBar.Execute(Func<IProgressReporter, ProgressResult> operation)
        {
            return base.Execute(operation);
        }
    }
}
