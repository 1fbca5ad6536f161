using System;

namespace BelneVel.WorkVisualCommonUI.Progress
{
    /// <summary>
    /// Runs work that reports progress and blocks the caller until it has finished; an exception of the work
    /// is handed back in the result's Error.
    /// </summary>
    public class ModalProgressReporter : IProgressReporter
    {
        public ModalProgressReporter(string title, ProgressDialogSettings settings)
        {
            Title = title;
            Settings = settings ?? new ProgressDialogSettings();
        }

        public string Title { get; }

        public ProgressDialogSettings Settings { get; }

        public double Percentage { get; private set; }

        public object State { get; private set; }

        public bool Canceled { get; set; }

        /// <summary>
        /// Whether the user asked to cancel (only possible when the cancel button is shown); long work polls it.
        /// </summary>
        public bool CancelRequested()
        {
            return Settings.ShowCancelButton && Canceled;
        }

        public virtual void Progress(double progressPercentage, object userState)
        {
            Percentage = progressPercentage;
            State = userState;
        }

        public ProgressResult Execute(Func<IProgressReporter, ProgressResult> work)
        {
            ProgressResult result;
            try
            {
                result = work(this) ?? new ProgressResult();
            }
            catch (Exception ex)
            {
                result = new ProgressResult { Error = ex };
            }

            result.Cancelled |= Canceled;
            return result;
        }

        public void Dispose()
        {
        }
    }
}
