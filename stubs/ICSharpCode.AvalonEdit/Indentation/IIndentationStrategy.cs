// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Indentation
{
    /// <summary>Indents new lines and ranges of lines.</summary>
    public interface IIndentationStrategy
    {
        void IndentLine(TextDocument document, DocumentLine line);

        void IndentLines(TextDocument document, int beginLine, int endLine);
    }
}
