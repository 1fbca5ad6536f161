using JetBrains.Annotations;
using BelneVel.Inspection.VersionIndependent.Contracts.Data;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.Enums;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.BatchExecutor;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Operation.BatchInspection
{
    /// <summary>
    /// Runs one batch inspection and reports to both the view model and the progress reporter; no
    /// argument may be null.
    /// </summary>
    public interface IBatchInspectionRunnerExecutor
    {
        void RunCore([NotNull] RunnerParameters runnerParameters, [NotNull] IBatchExecutionRunViewModel batchExecutionRunViewModel, [NotNull] IBatchExecutorProgressReporter batchExecutorProgressReporter);

        /// <summary>
        /// Runs the batch on the thread pool without a view model and gives its result to await.
        /// </summary>
        System.Threading.Tasks.Task<BatchRunResult> RunCoreAsync([NotNull] RunnerParameters runnerParameters, [NotNull] IBatchExecutorProgressReporter batchExecutorProgressReporter);
    }
}
