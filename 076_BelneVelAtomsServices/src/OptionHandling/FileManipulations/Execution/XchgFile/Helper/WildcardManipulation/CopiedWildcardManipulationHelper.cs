/*
 * Replays undo data for wildcard manipulations and keeps the best outcome. For each entry, the
 * shared execution context receives a clone of that entry's ChangedValuePair, the history manager
 * handles the action, and the result is tagged with the context's change at that moment. The
 * context is reused across entries, so it ends up holding the last entry's change.
 */
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;
using System.Collections.Generic;
using System.Linq;
using UndoneActionData =
  BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.Helper.WildcardManipulation.UndoneWildcardManipulationData;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.Helper.WildcardManipulation
{
    /// <summary>
    /// Container for building an IniXchgFile for Undoing a changed Wildcard manipulation and later execute it.
    /// </summary>
    public static class CopiedWildcardManipulationHelper
    {
        internal static ActionExecutionResult GetUndoCopiedStarManipulationExecution(
          ActionExecutionDataContext executionContext,
          List<UndoneActionData> undoneStarManipulationDatas, IXchgFileActionHistoryManager executor)
        {
            var executionResults = new List<ActionExecutionResult>();
            foreach (var unmanipulatedData in undoneStarManipulationDatas)
            {
                executionContext.TargetFileChange = unmanipulatedData.ChangedValuePair.Clone();
                var result = executor.HandleAction(executionContext);
                // The context's change is overwritten on the next pass, so it is cloned into this
                // result straight after the call.
                result.TargetFileChange = executionContext.TargetFileChange.Clone();

                executionResults.Add(result);
            }

            // Keeps only error-free results that manipulated something and prefers the most
            // actions; OrderByDescending is stable, so ties keep input order, and null is returned
            // if none qualify.
            return executionResults.OrderByDescending(x => x.ManipulatedActions.Count)
              .FirstOrDefault(x => x.ManipulatedActions.Any() && !x.FileManipulationErrors.Any());
        }
    }
}
