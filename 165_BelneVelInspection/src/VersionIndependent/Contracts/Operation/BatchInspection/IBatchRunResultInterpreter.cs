/*
 * Reduces an ExecutionResult from the batch executor data contracts to a BatchRunResult, the same
 * type that FinalizeRun receives and RunCoreAsync yields.
 */
using JetBrains.Annotations;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.Enums;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts.BatchExecutor;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Operation.BatchInspection
{
    public interface IBatchRunResultInterpreter
    {
        BatchRunResult GetBatchRunResult([NotNull] ExecutionResult executionResult);
    }
}
