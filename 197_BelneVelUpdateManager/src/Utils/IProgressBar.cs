/*
 * A disposable progress reporter that runs an operation receiving an IProgressReporter and can be
 * polled for a cancellation request.
 */
using System;
using JetBrains.Annotations;
using BelneVel.WorkVisualCommonUI.Progress;

namespace BelneVel.UpdateManager.Utils
{
    public interface IProgressBar : IProgressReporter, IDisposable
    {
        [NotNull]
        ProgressResult Execute([NotNull]Func<IProgressReporter, ProgressResult> operation);

        bool CancelRequested();
    }
}
