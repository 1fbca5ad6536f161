/*
 * Checks batch input at two stages: the RunnerParameters that Prepare consumes, and the
 * RunnerEnvironment that Prepare produces. Each check answers with a ReturnCode, where Success is
 * zero.
 */
using BelneVel.Inspection.VersionIndependent.Contracts.Data;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts.BatchExecutor;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts
{
    public interface IEnvironmentValidator
    {
        ReturnCode Validate(RunnerEnvironment runnerEnvironment);

        ReturnCode ValidateRunnerParameters(RunnerParameters runnerParameters);
    }
}
