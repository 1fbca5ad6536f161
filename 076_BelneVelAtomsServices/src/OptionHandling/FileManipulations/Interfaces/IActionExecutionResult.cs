using System.Collections.Generic;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces
{
    /// <summary>
    /// Interface for an file manipulation action execution result.
    /// </summary>
    public interface IActionExecutionResult
    {
        /// <summary>
        /// Gets or sets old file changes
        /// </summary>
        List<BaseXchgFileInputAction> ManipulatedActions { get; }

        /// <summary>
        /// Gets the file manipulation errors.
        /// </summary>
        ICollection<FileManipulationError> FileManipulationErrors { get; }

        /// <summary>
        /// Do not execute the action.
        /// </summary>
        bool DoNotExecute { get; set; }

        /// <summary>
        /// Gets or sets the target file change.
        /// </summary>
        ChangedValuePair TargetFileChange { get; set; }
    }
}
