using System.Collections.Generic;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces
{
    /// <summary>
    /// Builds legacy history containers, one method per action kind. Every method except the
    /// insert-undo one also takes the legacy entries, so that container can be built from the
    /// context alone.
    /// </summary>
    public interface ILegacyHistoryContainerProvider
    {
        /// <summary>
        /// Gets the history of the "ChangeValue" action.
        /// </summary>
        /// <param name="legacyHistoryEntries">The legacy history entries.</param>
        ILegacyHistoryContainer GetChangeValueContainer(IList<ChangedValuePair> legacyHistoryEntries);

        /// <summary>
        /// Gets the undo history of the "CutAction".
        /// </summary>
        /// <param name="legacyHistoryEntries">The legacy history entries.</param>
        ILegacyHistoryContainer GetCutUndoContainer(IList<ChangedValuePair> legacyHistoryEntries);

        /// <summary>
        /// Gets the history of the "InsertReplaceInstallationAction"
        /// </summary>
        /// <param name="actionExecutionDataContext">The action execution data context.</param>
        /// <param name="result">The result object.</param>        
        /// <param name="legacyHistoryEntries">The legacy history entries.</param>
        ILegacyHistoryContainer GetInsertReplaceInstallationContainer(IActionExecutionDataContext actionExecutionDataContext, FileManipulationActionExecutionResult result, IList<ChangedValuePair> legacyHistoryEntries);

        /// <summary>
        /// Gets the history of the "InsertSection" action.
        /// </summary>
        /// <param name="dataContext">The data context.</param>
        /// <param name="legacyHistoryEntries">The legacy history entries.</param>
        ILegacyHistoryContainer GetInsertSectionContainer(IActionExecutionDataContext dataContext, IList<ChangedValuePair> legacyHistoryEntries);

        /// <summary>
        /// Gets the undo history of the "InsertAction".
        /// </summary>
        /// <param name="actionExecutionDataContext">The dataContext.</param>
        ILegacyHistoryContainer GetInsertUndoContainer(IActionExecutionDataContext actionExecutionDataContext);

        /// <summary>
        /// Gets the undo history of the "ReplaceAction" or the "XchgReplaceAction".
        /// </summary>
        /// <param name="actionExecutionDataContext">The action execution data context.</param>
        /// <param name="result">The result object.</param>        
        /// <param name="legacyHistoryEntries">The legacy history entries.</param>
        ILegacyHistoryContainer GetReplaceUndoContainer(IActionExecutionDataContext actionExecutionDataContext, FileManipulationActionExecutionResult result, IList<ChangedValuePair> legacyHistoryEntries);
    }
}
