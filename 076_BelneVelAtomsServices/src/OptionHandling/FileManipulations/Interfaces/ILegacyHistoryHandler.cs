using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution;
using System.Collections.Generic;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces
{
    /// <summary>
    /// Single entry point that turns an executed action's result and its legacy entries into one
    /// legacy history container.
    /// </summary>
    public interface ILegacyHistoryHandler
    {
        /// <summary>
        /// Gets an <see cref="ILegacyHistoryContainer"/> container
        /// with the values to handle in the legacy-mechanism.
        /// </summary>
        /// <param name="actionExecutionDataContext">The data context of the executed action/exchange.</param>
        /// <param name="historyEntries">The history-entries for legacy handling.</param>
        /// <param name="legacyHistoryEntries">The history legacy entries.</param>
        ILegacyHistoryContainer GetLegacyHistoryContainer(IActionExecutionDataContext actionExecutionDataContext,
                                                          FileManipulationActionExecutionResult historyEntries,
                                                          IList<ChangedValuePair> legacyHistoryEntries);
    }
}
