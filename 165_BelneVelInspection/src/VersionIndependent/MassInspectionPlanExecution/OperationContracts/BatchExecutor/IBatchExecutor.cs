/*
 * Splits a batch run into three calls whose types chain together. Prepare turns RunnerParameters
 * into a RunnerEnvironment. Execute runs that environment with a progress reporter and returns an
 * ExecutionResult. PostProcess takes that result along with the original parameters.
 */
using BelneVel.Inspection.VersionIndependent.Contracts.Data;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts.BatchExecutor;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.BatchExecutor
{
    public interface IBatchExecutor
    {
        RunnerEnvironment Prepare(RunnerParameters runnerParameters);

        ExecutionResult Execute(RunnerEnvironment runnerEnvironment, IBatchExecutorProgressReporter batchExecutorProgressReporter);

        void PostProcess(ExecutionResult executionResult, RunnerParameters runnerParameters);
    }
}
