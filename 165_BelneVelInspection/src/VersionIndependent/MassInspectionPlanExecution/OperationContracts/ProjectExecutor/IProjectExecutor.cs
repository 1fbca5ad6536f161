/*
 * Runs one project in three chained calls. Prepare takes a project path, the batch
 * RunnerEnvironment and a project execution context, and returns a PreparationResult. Execute
 * turns that into an ExecutionResult. PostProcess takes the result together with a report folder
 * and an object store.
 */
using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts.BatchExecutor;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts.ProjectExecutor;
using ExecutionResult = BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts.ProjectExecutor.ExecutionResult;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.ProjectExecutor
{
    public interface IProjectExecutor
    {
        /// <summary>
        /// Through the alias at the top, ExecutionResult here is the ProjectExecutor type, not the
        /// BatchExecutor type of the same name that IBatchExecutor returns.
        /// </summary>
        ExecutionResult Execute(PreparationResult preparationResult);

        void PostProcess(ExecutionResult executionResult, string reportFolderPath, IReadOnlyObjectStore objectStore);

        PreparationResult Prepare(string projectPath, RunnerEnvironment runnerEnvironment, IProjectExecutionContext projectExecutionContext);
    }
}
