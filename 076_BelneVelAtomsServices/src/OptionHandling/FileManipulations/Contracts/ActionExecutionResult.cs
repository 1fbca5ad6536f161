/*
 * Data carriers passed between the file manipulation executors. ActionExecutionDataContext bundles
 * one action with the target file's path, lines, marker, mode and stored change record.
 * ActionExecutionResult collects what the executor produced. Both list properties of the result
 * are created on first read, so callers can add to them without a null check.
 */
using System.Collections.Generic;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts
{
    public class ActionExecutionResult : IActionExecutionResult
    {
        private ICollection<FileManipulationError> fileManipulationErrors;

        private List<BaseXchgFileInputAction> manipulatedActions;

        public List<BaseXchgFileInputAction> ManipulatedActions => manipulatedActions ?? (manipulatedActions = new List<BaseXchgFileInputAction>());

        public ChangedValuePair TargetFileChange { get; set; }

        public ICollection<FileManipulationError> FileManipulationErrors => fileManipulationErrors ?? (fileManipulationErrors = new List<FileManipulationError>());

        /// <summary>
        /// HandleNoMatch sets this when a missing block is downgraded to a warning, which marks the
        /// action as one that must not run.
        /// </summary>
        public bool DoNotExecute { get; set; }
    }

    public class ActionExecutionDataContext : IActionExecutionDataContext
    {
        public BaseXchgFileInputAction Action { get; set; }

        public int ActionIndex { get; set; }

        public ActionMarker ActionMarker { get; set; }

        public string FileManipulationIdentifier { get; set; }

        public ManipulateMode ManipulateMode { get; set; }

        public int MaxActionsCount { get; set; }

        public ChangedValuePair TargetFileChange { get; set; }

        public List<string> TargetFileContent { get; set; }

        public string TargetFilePath { get; set; }

        public IChangeValueHistoryCreator ChangeValueHistoryCreator { get; set; }
    }
}
