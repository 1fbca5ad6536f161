using System.Collections.Generic;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.Helper
{
    /// <summary>
    /// Interface for multiple matches handler.
    /// </summary>
    public interface IMultipleMatchesHandler
    {
        /// <summary>
        /// Determines if the context has multiple matches
        /// </summary>
        /// <param name="actionExecutionDataContext">The action data context.</param>
        /// <returns>True if the context contains multiple matches.</returns>
        bool HasMultipleMatches(IActionExecutionDataContext actionExecutionDataContext);

        /// <summary>
        /// Handles multiple matches and returns a section of the target file content to manipulate.
        /// </summary>
        /// <param name="actionExecutionDataContext">The action data context.</param>
        /// <returns>A new list of target file content with only one match to manipulate.</returns>
        List<string> Handle(IActionExecutionDataContext actionExecutionDataContext);
    }
}
