using System;
using System.Windows;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
using BelneVel.Inspection.VersionIndependent.Contracts.Views;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Views
{
    /// <summary>
    /// Updates the progressbar and result indicators.
    /// </summary>
    public class ProgressReporter : IProgressReporter, Syritia.Components.IProgress
    {
        private readonly IInspectionPlanRunViewModel runViewModel;
        private bool enableCancellation;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressReporter"/> class.
        /// </summary>
        /// <param name="runViewModel">The run view model.</param>
        public ProgressReporter([JetBrains.Annotations.NotNull] IInspectionPlanRunViewModel runViewModel)
        {
            if (runViewModel == null)
            {
                throw new ArgumentNullException("runViewModel");
            }
            this.runViewModel = runViewModel;
        }

        /// <summary>
        /// Announces that the progress has finished.
        /// </summary>
        public event EventHandler ProgressFinished;

        public void UpdateResult(InspectionResult inspectionResult)
        {
            // Invoke runs synchronously on the UI thread, so the run thread blocks until the view
            // model is updated and ProgressFinished handlers have run.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // The running flag is cleared before the result is published, so listeners
                // reacting to the result already see the plan as stopped.
                runViewModel.InspectionPlan.IsRunning = false;
                runViewModel.InspectionResult = inspectionResult;
                OnProgressFinished();
            });
        }

        /// <summary>
        /// Begins the specified max progress value.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="maxSteps">The maximum progress value.</param>
        public void Begin(string name, int maxSteps)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                runViewModel.InspectionResult = InspectionResult.Running;
                runViewModel.ProgressMaximum = maxSteps;
                runViewModel.ProgressValue = 0;
            });
        }

        /// <summary>
        /// Determines whether the cancel button in the ui has been clicked.
        /// </summary>
        /// <returns><c>true</c> if the process has to be cancelled, otherwise <c>false</c>.</returns>
        public bool CancelRequested()
        {
            // The UI cancel request is ignored unless cancellation has been enabled, and End
            // disables it again.
            return enableCancellation && runViewModel.IsCancelRequested;
        }

        /// <summary>
        /// Enables the cancellation (ui).
        /// </summary>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        public void EnableCancellation(bool enable)
        {
            enableCancellation = enable;
        }

        public void End()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                runViewModel.ProgressbarText = "{0} / {1}".FormatCurrent(runViewModel.ProgressValue, runViewModel.ProgressMaximum);
                EnableCancellation(false);
            });
        }

        /// <summary>
        /// Updates the progress.
        /// </summary>
        /// <param name="stepsCompleted">The new progress value.</param>
        public void Progress(float stepsCompleted)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Values above the maximum are dropped rather than clamped; fractional progress is
                // truncated toward zero, e.g. 2.7 of 5 shows "2 / 5".
                if (stepsCompleted <= runViewModel.ProgressMaximum)
                {
                    runViewModel.ProgressValue = (int)stepsCompleted;
                    runViewModel.ProgressbarText = "{0} / {1}".FormatCurrent(runViewModel.ProgressValue, runViewModel.ProgressMaximum);
                }
            });
        }

        /// <summary>
        /// The message is ignored; only the numeric progress is shown.
        /// </summary>
        public void Progress(float stepsCompleted, string message)
        {
            Progress(stepsCompleted);
        }

        public Syritia.Components.IProgress CreateSubProgress()
        {
            // A sub-progress writes into the same view model, so its Begin resets the shared
            // maximum and value.
            return new ProgressReporter(runViewModel);
        }

        protected virtual void OnProgressFinished()
        {
            // Copying the delegate first avoids a null call if a handler unsubscribes between the
            // check and the call.
            var handler = ProgressFinished;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
