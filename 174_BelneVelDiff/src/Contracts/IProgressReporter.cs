using System;
using BelneVel.Diff.Views.ProgressBar;

namespace BelneVel.Diff.Contracts
{
    /// <summary>
    /// The interface of the progress report service.
    /// </summary>
    public interface IProgressReporter : IDisposable
    {
        /// <summary>
        /// Reports a progress percentage with a user state.
        /// </summary>
        /// <param name="progressPercentage">The progress percentage.</param>
        /// <param name="userState">State of the user.</param>
        void ReportProgress(double progressPercentage, object userState);

        /// <summary>
        /// Executes a operation with the progress report logic.
        /// </summary>
        /// <typeparam name="T">The result type of the operation.</typeparam>
        /// <param name="operation">The operation to start.</param>
        /// <returns>The result of the progress report.</returns>
        ProgressResult<T> Execute<T>(Func<T> operation);
    }
}
