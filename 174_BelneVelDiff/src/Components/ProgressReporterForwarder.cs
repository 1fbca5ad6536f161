using System;
using System.Collections.Generic;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.Views.ProgressBar;

namespace BelneVel.Diff.Components
{
    /// <summary>
    /// Forwards progress progressResult to multiple listeners.
    /// </summary>
    public sealed class ProgressReporterForwarder : IProgressReporter
    {
        private readonly List<IProgressReporter> progressReporters = new List<IProgressReporter>();
        private IProgressReporter masterProgress;

        /// <inheritdoc />
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Sets the initial values.
        /// </summary>
        /// <param name="progressReporter">The progress reporter.</param>
        /// <param name="isMaster">Set to <c>true</c> if the given instance is the master progress. Otherwise set to <c>false</c>.</param>
        public void Add(IProgressReporter progressReporter, bool isMaster)
        {
            if (isMaster)
            {
                // A later master registration replaces the earlier one. The master also stays in
                // the list, so it receives progress reports like every other listener.
                this.masterProgress = progressReporter;
            }

            this.progressReporters.Add(progressReporter);
        }

        /// <inheritdoc />
        public void ReportProgress(double progressPercentage, object userState)
        {
            // Listeners are called in the order they were added.
            this.progressReporters.ForEach(reporter => reporter.ReportProgress(progressPercentage, userState));
        }

        /// <inheritdoc />
        public ProgressResult<T> Execute<T>(Func<T> operation)
        {
            if (this.masterProgress == null)
            {
                throw new InvalidOperationException("Property master progress is not set");
            }

            // Only the master executes the operation; the other listeners just receive the
            // forwarded progress.
            return this.masterProgress.Execute(operation);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The forwarder owns every added reporter, the master included, and disposes each
                // of them here. Clearing the list keeps a second Dispose from disposing them
                // again.
                this.progressReporters.ForEach(progressReporter => progressReporter.Dispose());
                this.progressReporters.Clear();
            }
        }
    }
}
