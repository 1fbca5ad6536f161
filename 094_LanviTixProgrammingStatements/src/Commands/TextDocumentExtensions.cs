using ICSharpCode.AvalonEdit.Document;

namespace LanviTix.Programming.Statements.Commands
{
    /// <summary>
    /// Line reading of the editor document for the statement commands.
    /// </summary>
    public static class TextDocumentExtensions
    {
        /// <summary>
        /// The part of the line (1-based number) after its leading spaces and tabs.
        /// </summary>
        public static ISegment GetLineWithoutIndent(this TextDocument document, int lineNumber)
        {
            DocumentLine line = document.GetLineByNumber(lineNumber);
            string text = document.GetText(line.Offset, line.Length);
            int indent = 0;
            while (indent < text.Length && (text[indent] == ' ' || text[indent] == '\t'))
            {
                indent++;
            }

            return new SimpleSegment(line.Offset + indent, line.Length - indent);
        }
    }
}
