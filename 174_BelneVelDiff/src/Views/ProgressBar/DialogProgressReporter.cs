/*
 * Wraps a ModalProgressReporter and mirrors every progress report into a ProgressDialogViewModel
 * for the dialog. Execute runs the typed operation through the untyped modal reporter and casts
 * the result back.
 */
using System;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.ViewModels;
using BelneVel.WorkVisualCommonUI.Progress;

namespace BelneVel.Diff.Views.ProgressBar
{
    /// <summary>
    /// Progress reporter that runs the operation modally and keeps the progress dialog's view model up to date.
    /// </summary>
    public class DialogProgressReporter : Contracts.IProgressReporter
    {
        private readonly ModalProgressReporter modalReporter;

        public DialogProgressReporter(string header, ProgressDialogSettings settings)
        {
            modalReporter = new ModalProgressReporter(header, settings);
            ViewModel = new ProgressDialogViewModel { Header = header };
        }

        public ProgressDialogViewModel ViewModel { get; }

        public void ReportProgress(double progressPercentage, object userState)
        {
            modalReporter.Progress(progressPercentage, userState);
            ViewModel.ProgressValue = progressPercentage;
            // A userState that is not a string sets the message to null.
            ViewModel.ProgressMessage = userState as string;
        }

        public ProgressResult<T> Execute<T>(Func<T> operation)
        {
            if (operation == null)
            {
                throw new ArgumentNullException(nameof(operation));
            }

            // The operation's value is boxed into an untyped ProgressResult inside the modal run.
            var result = modalReporter.Execute(reporter => new ProgressResult { Result = operation() });
            // When Error is set, Result is default(T) and is never cast. Otherwise the boxed value
            // is cast back to T.
            return new ProgressResult<T> { Result = result.Error == null ? (T)result.Result : default(T), Error = result.Error };
        }

        public void Dispose()
        {
            // Only the modal reporter owns resources; the view model needs no disposal.
            modalReporter.Dispose();
        }
    }
}
