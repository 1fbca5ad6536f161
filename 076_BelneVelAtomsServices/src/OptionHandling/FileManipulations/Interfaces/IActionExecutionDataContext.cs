using System.Collections.Generic;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces
{
    /// <summary>
    /// interface for a file manipulation action data context
    /// </summary>
    public interface IActionExecutionDataContext
    {
        /// <summary>
        /// Gets or sets the action.
        /// </summary>
        BaseXchgFileInputAction Action { get; set; }

        /// <summary>
        /// Gets or sets the action index.
        /// </summary>
        int ActionIndex { get; set; }

        /// <summary>
        /// Gets or sets the action marker.
        /// </summary>
        ActionMarker ActionMarker { get; set; }

        /// <summary>
        /// Gets or sets the change value history creator.
        /// </summary>
        IChangeValueHistoryCreator ChangeValueHistoryCreator { get; set; }

        /// <summary>
        /// Gets or sets the file manipulation identifier.
        /// </summary>
        string FileManipulationIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the manipulation mode.
        /// </summary>
        ManipulateMode ManipulateMode { get; set; }

        /// <summary>
        /// Gets or sets the actions count.
        /// </summary>
        int MaxActionsCount { get; set; }

        /// <summary>
        /// Gets or sets the target file change.
        /// </summary>
        ChangedValuePair TargetFileChange { get; set; }

        /// <summary>
        /// Gets or sets the target file content.
        /// </summary>
        List<string> TargetFileContent { get; set; }

        /// <summary>
        /// Gets or sets the target file path.
        /// </summary>
        string TargetFilePath { get; set; }
    }
}
