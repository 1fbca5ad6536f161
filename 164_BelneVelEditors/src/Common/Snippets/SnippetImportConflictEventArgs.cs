using System.ComponentModel;

namespace BelneVel.Editors.Common.Snippets
{
    /// <summary>
    /// Raised when an imported snippet file already exists in the target folder; a handler cancels to keep the existing one.
    /// </summary>
    public class SnippetImportConflictEventArgs : CancelEventArgs
    {
        public SnippetImportConflictEventArgs(string filePath)
        {
            this.FilePath = filePath;
        }

        /// <summary>The existing file that the import would replace.</summary>
        public string FilePath { get; }
    }
}
