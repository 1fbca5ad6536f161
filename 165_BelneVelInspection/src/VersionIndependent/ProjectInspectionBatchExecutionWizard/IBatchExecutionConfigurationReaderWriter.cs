using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;

namespace BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard
{
    /// <summary>
    /// Interface to read/write configuration for batch inspection.
    /// </summary>
    public interface IBatchExecutionConfigurationReaderWriter
    {
        /// <summary>
        /// Loads the batch execution configuration values.
        /// </summary>
        /// <param name="batchExecutionConfigurationViewModel">The batch execution configuration view model.</param>
        void LoadBatchExecutionConfigurationValues(IBatchExecutionConfigurationViewModel batchExecutionConfigurationViewModel);

        /// <summary>
        /// Saves the batch execution configuration values.
        /// </summary>
        /// <param name="batchExecutionConfigurationViewModel">The batch execution configuration view model.</param>
        void SaveBatchExecutionConfigurationValues(IBatchExecutionConfigurationViewModel batchExecutionConfigurationViewModel);
    }
}
