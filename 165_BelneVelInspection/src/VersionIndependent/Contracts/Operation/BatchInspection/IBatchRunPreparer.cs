/*
 * Turns a batch execution configuration view model into what a run needs. ValidateRequirements
 * returns a bool and CreateRunInfo returns a string. MapRunnerParameters adds a function folder
 * path and yields RunnerParameters, the input that IBatchExecutor.Prepare and
 * IBatchExecutionRunner.Run take.
 */
using BelneVel.Inspection.VersionIndependent.Contracts.Data;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Operation.BatchInspection
{
    public interface IBatchRunPreparer
    {
        string CreateRunInfo(IBatchExecutionConfigurationViewModel batchExecutionConfigurationViewModel);

        RunnerParameters MapRunnerParameters(IBatchExecutionConfigurationViewModel batchExecutionConfigurationViewModel, string functionFolderPath);

        bool ValidateRequirements(IBatchExecutionConfigurationViewModel batchExecutionConfigurationViewModel);
    }
}
