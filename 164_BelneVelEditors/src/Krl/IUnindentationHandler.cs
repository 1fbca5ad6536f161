/*
 * Unindents a document line; IsResponsible tells from a text whether this handler should be used.
 */
using ICSharpCode.AvalonEdit.Document;

namespace BelneVel.Editors.Krl
{
    internal interface IUnindentationHandler
    {
        bool IsResponsible(string text);

        void UnindentLine(TextDocument document, DocumentLine lineToUnindent);
    }
}
