/*
 * Formats an AvalonEdit text document, with the path of its file passed alongside.
 */
using ICSharpCode.AvalonEdit.Document;

namespace BelneVel.Editors.Common.Contracts
{
    public interface IDocumentFormatter
    {
        void Format(TextDocument document, string filePath);
    }
}
