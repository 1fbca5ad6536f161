using System;

namespace BelneVel.PlugIn.Editor
{
    /// <summary>
    /// Event arguments for editor document events, carrying the affected document.
    /// </summary>
    public class DocumentEventEventArgs : EventArgs
    {
        public readonly IEditorDocument Document;

        /// <summary>
        /// Document is stored as given, including null.
        /// </summary>
        public DocumentEventEventArgs(IEditorDocument document)
        {
            Document = document;
        }
    }
}
