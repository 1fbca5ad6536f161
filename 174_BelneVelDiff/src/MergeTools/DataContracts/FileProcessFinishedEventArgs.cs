/*
 * Event data reporting, once a file process finishes, whether it produced changes.
 */
namespace BelneVel.Diff.MergeTools.DataContracts {
    using System;

    public class FileProcessFinishedEventArgs : EventArgs {

        public FileProcessFinishedEventArgs(bool hasChanges) {
            this.HasChanges = hasChanges;
        }

        public bool HasChanges { get; private set; }
    }
}
