/*
 * Declares the final step of a batch run. FinalizeRun receives the run's view model, its progress
 * reporter, a result file path and a BatchRunResult that has already been worked out. The view
 * model and the reporter are marked NotNull, while the path and the result carry no such mark.
 */
using JetBrains.Annotations;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.Enums;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.BatchExecutor;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Operation.BatchInspection
{
    public interface IBatchInspectionRunnerExecutorFinalizer
    {
        void FinalizeRun([NotNull] IBatchExecutionRunViewModel batchExecutionRunViewModel, [NotNull] IBatchExecutorProgressReporter batchExecutorProgressReporter, string inspectionResultFilePath, BatchRunResult batchRunResult);
    }
}
