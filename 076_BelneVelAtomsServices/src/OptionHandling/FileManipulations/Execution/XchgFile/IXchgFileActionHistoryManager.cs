using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile
{
    /// <summary>
    /// Interface for file manipulation action history manager.
    /// </summary>
    public interface IXchgFileActionHistoryManager
    {
        /// <summary>
        /// Determines if the handler can handle the <see cref="XchgInputActionType"/>.
        /// </summary>
        /// <param name="type">The type to check.</param>
        /// <returns>True, if the type can be handled by this handler, else false.</returns>
        bool CanHandleActionType(XchgInputActionType type);

        /// <summary>
        /// Handles an action.
        /// </summary>
        /// <param name="dataContext">A context containing information for executing an xchg action.</param>
        /// <returns>The action execution results.</returns>
        ActionExecutionResult HandleAction(IActionExecutionDataContext dataContext);
    }
}
