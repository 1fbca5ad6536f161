using Syritia.Documents;

namespace Syritia.UIFramework
{
    /// <summary>
    /// Creates editor windows for a document type.
    /// </summary>
    public interface IEditorFactory2
    {
        /// <summary>
        /// Opens an editor for <paramref name="document"/>; a null document opens an empty editor.
        /// </summary>
        IEditorFrame2 CreateEditor(string documentType, IDocument2 document);

        IEditorFrame2 CreateEditor(string documentType);

        void UpdateDocument(IEditorFrame2 editorFrame);

        void EndInit(IEditorFrame2 editorFrame);
    }
}
