/*
 * Runs a whole batch in one call. It takes RunnerParameters and a progress reporter and returns an
 * ExecutionResult, which matches the inputs of IBatchExecutor's Prepare and Execute and the output
 * of Execute.
 */
using JetBrains.Annotations;
using BelneVel.Inspection.VersionIndependent.Contracts.Data;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts.BatchExecutor;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.BatchExecutor;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts
{
    public interface IBatchExecutionRunner
    {
        ExecutionResult Run([NotNull] RunnerParameters runnerParameters, [NotNull] IBatchExecutorProgressReporter batchExecutorProgressReporter);
    }
}
