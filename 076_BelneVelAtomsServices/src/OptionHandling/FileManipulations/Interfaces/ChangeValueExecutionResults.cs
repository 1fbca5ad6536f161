namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// Holds two line lists, one to restore for undo and one for the normal target content. Both
    /// start empty rather than null.
    /// </summary>
    public class ChangeValueExecutionResults
    {
        /// <summary>
        /// Original target file content. New file content for apply original target file content (undo).
        /// </summary>
        public List<string> UndoFileContent { get; set; } = new List<string>();

        /// <summary>
        /// Normal target file content.
        /// </summary>
        public List<string> TargetFileContent { get; set; } = new List<string>();
    }
}
