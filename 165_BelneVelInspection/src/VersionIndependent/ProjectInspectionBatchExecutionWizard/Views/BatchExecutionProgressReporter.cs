namespace BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Views
{
    using System;
    using System.Windows;
    using Syritia.Components;
    using JetBrains.Annotations;
    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.Inspection.VersionIndependent.Contracts.Data.Enums;
    using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
    using MassInspectionPlanExecution.OperationContracts.BatchExecutor;

    /// <summary>
    /// Implementation for showing batch execution run details in the run page.
    /// </summary>
    /// <seealso cref="Syritia.Components.IProgress"/>
    /// <seealso cref="IBatchExecutorProgressReporter"/>
    public class BatchExecutionProgressReporter : IBatchExecutorProgressReporter
    {
        /// <summary>
        /// The ViewModel regarding the batch execution run
        /// </summary>
        [NotNull]
        private readonly IBatchExecutionRunViewModel batchExecutionRunViewModel;

        /// <summary>
        /// Indicator to allow cancellation.
        /// </summary>
        private bool enableCancellation;

        /// <summary>
        /// Initializes a new instance of the <see cref="BatchExecutionProgressReporter"/> class.
        /// </summary>
        /// <param name="batchExecutionRunViewModel">The batch execution run view model.</param>
        public BatchExecutionProgressReporter([NotNull] IBatchExecutionRunViewModel batchExecutionRunViewModel)
        {
            this.batchExecutionRunViewModel = batchExecutionRunViewModel;
        }

        /// <summary>
        /// Occurs when the progress is finished.
        /// </summary>
        public event EventHandler ProgressFinished;

        /// <summary>
        /// Creates a new progress instance which can be used as a sub progress.
        /// </summary>
        /// <returns>
        /// A new progress instance which can be used as a sub progress.
        /// </returns>
        public IProgress CreateSubProgress()
        {
            // A sub progress writes to the same view model, so its Begin resets the shared maximum
            // and value. It starts with cancellation disabled.
            return new BatchExecutionProgressReporter(this.batchExecutionRunViewModel);
        }

        /// <summary>
        /// Begins the progress.
        /// </summary>
        /// <param name="name">Name of the progress.</param>
        /// <param name="maxSteps">The maximum steps.</param>
        public void Begin(string name, int maxSteps)
        {
            // The batch runs on another thread. Invoke blocks that thread until the UI thread has
            // applied the update.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // A cancel left over from an earlier run is cleared, so a new run does not stop at
                // once.
                this.batchExecutionRunViewModel.IsCancelRequested = false;

                this.batchExecutionRunViewModel.IsRunning = true;
                this.batchExecutionRunViewModel.BatchRunResult = BatchRunResult.Running;
                this.batchExecutionRunViewModel.ProgressMaximum = maxSteps;
                this.batchExecutionRunViewModel.ProgressValue = 0;
            });
        }

        /// <summary>
        /// Determines whether in a long running process cancelation has been requested by the user.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if cancel has been requested; otherwise, <c>false</c>.
        /// </returns>
        public bool CancelRequested()
        {
            // A cancel request is ignored until the executor enables cancellation on this
            // instance.
            return this.enableCancellation && this.batchExecutionRunViewModel.IsCancelRequested;
        }

        /// <summary>
        /// Enables the cancellation.
        /// </summary>
        /// <param name="enable"><c>true</c> to allow a cancellation; otherwise (default) <c> false</c>.</param>
        public void EnableCancellation(bool enable)
        {
            enableCancellation = enable;
        }

        /// <summary>
        /// Ends this instance.
        /// Sets the inspection run to be not running.
        /// </summary>
        public void End()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                this.batchExecutionRunViewModel.IsRunning = false;
                // The final text shows the last value that was reached, for example "7 / 10" after
                // a cancel.
                this.batchExecutionRunViewModel.ProgressbarText = "{0} / {1}".FormatCurrent(
                    this.batchExecutionRunViewModel.ProgressValue,
                    this.batchExecutionRunViewModel.ProgressMaximum);
            });

            var handler = this.ProgressFinished;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Updates the progress in a asynchrone running dispatcher.
        /// </summary>
        /// <param name="stepsCompleted">The steps completed.</param>
        public void Progress(float stepsCompleted)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Values above the maximum are dropped, and fractions are cut off. For example,
                // 2.9 of 10 shows as 2.
                if (stepsCompleted <= this.batchExecutionRunViewModel.ProgressMaximum)
                {
                    this.batchExecutionRunViewModel.ProgressValue = (int)stepsCompleted;

                    this.batchExecutionRunViewModel.ProgressbarText = "{0} / {1}".FormatCurrent(
                        this.batchExecutionRunViewModel.ProgressValue,
                        this.batchExecutionRunViewModel.ProgressMaximum);
                }
            });
        }

        /// <summary>
        /// Updates the progress in a asynchrone running dispatcher.
        /// </summary>
        /// <param name="stepsCompleted">The steps completed.</param>
        /// <param name="message">The message.</param>
        /// <remarks>This method is overloaded! It does not display the message.</remarks>
        public void Progress(float stepsCompleted, string message)
        {
            // The message is ignored, so only the step count reaches the page.
            this.Progress(stepsCompleted);
        }
    }
}
