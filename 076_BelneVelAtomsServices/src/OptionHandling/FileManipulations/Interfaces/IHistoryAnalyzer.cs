using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.Enums;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using System;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces
{
    /// <summary>
    /// Decides how a target file's change history is treated during an action or exchange. The
    /// result depends on the recorded changes, the schema version the earlier exchange file was
    /// written with, and whether a history already exists.
    /// </summary>
    public interface IHistoryAnalyzer
    {
        /// <summary>
        /// Determines the current history state for the given parameters.
        /// </summary>
        /// <param name="context">The data context of the action/exchange.</param>
        /// <param name="targetFileChanges">The changes done to the target file.</param>
        /// <param name="historySchemaVersion">The version of the schema, where the "historical" XCHG file was generated with</param>
        /// <param name="historyExists">Is there already a history available for the given target file?</param>        
        HistoryState GetHistoryState(IActionExecutionDataContext context, TargetFileChanges targetFileChanges, Version historySchemaVersion, bool historyExists);
    }
}
