/*
 * Bundles the state of one merge: original and manipulated file content, the XchgFileInputActions,
 * the history merge mode and the collected TargetFileChanges.
 */
using System.Collections.Generic;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData;

namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    public class MergeContext
    {
        /// <summary>
        /// Creates every collection and the changes object up front so callers can add to them
        /// without null checks; HistoryMergeMode starts at its enum default.
        /// </summary>
        public MergeContext()
        {
            this.OriginalFileContent = new List<string>();
            this.ManipulatedFileContent = new List<string>();
            this.XchgFileInputActions = new List<BaseXchgFileInputAction>();
            this.TargetFileChanges = new TargetFileChanges();
        }

        public List<BaseXchgFileInputAction> XchgFileInputActions { get; set; }

        public HistoryMergeMode HistoryMergeMode { get; set; }

        public List<string> ManipulatedFileContent { get; set; }

        public List<string> OriginalFileContent { get; set; }

        public TargetFileChanges TargetFileChanges { get; set; }

    }
}
