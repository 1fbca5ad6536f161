/*
 * Replaces a block of whole lines, from the first through the last inclusive, with new text. It
 * can optionally re-indent that text to match the first replaced line. When the change runs
 * through an editor, it first takes the editor's formatter. The indenting path uses that formatter
 * to format the new text before prefixing the indentation.
 */
using ICSharpCode.AvalonEdit.Document;
using BelneVel.Editors.Common.Contracts;

namespace BelneVel.Editors.Common.Refactoring
{
    public class ReplaceLinesChange : ChangeBase
    {
        #region Constructors

        private readonly bool keepIndent;

        public ReplaceLinesChange(string filePath, int line, int endline, string newText, bool keepIndent)
            : base(filePath)
        {
            this.keepIndent = keepIndent;
            Line = line;
            Endline = endline;
            NewText = newText;
            InvolvedLines = new LineSpan(line, endline);
        }

        #endregion

        #region Properties

        public int Endline { get; }

        public string NewText { get; private set; }

        #endregion

        #region Methods

        public override void Perform(TextDocument document)
        {
            // Null or empty text leaves the document untouched, so this change cannot be used to
            // delete lines.
            if (string.IsNullOrEmpty(NewText))
            {
                return;
            }

            if (keepIndent)
            {
                ReplaceLinesWithIndent(document);
                return;
            }

            var firstLine = document.GetLineByNumber(Line);
            var lastLine = document.GetLineByNumber(Endline);
            // The segment runs from the start of the first line to the end of the last line's
            // content, so the last line's delimiter is kept.
            var segment = new TextSegment { StartOffset = firstLine.Offset, EndOffset = lastLine.EndOffset };
            document.Replace(segment, NewText);
        }

        public override void Perform(LandaliaTextEditor editor)
        {
            // The formatter is stored before delegating to the base implementation. When this
            // overload is not used, it stays null and the new text is indented but not formatted.
            this.Formatter = editor.Formatter;
            base.Perform(editor);
        }

        internal IDocumentFormatter Formatter { get; private set; }

        private void ReplaceLinesWithIndent(TextDocument document)
        {
            // Formatting and indenting happen in a scratch document, so the target receives a
            // single replacement.
            var doc = new TextDocument(NewText);
            Formatter?.Format(doc, FilePath);
            var firstLine = document.GetLineByNumber(Line);
            // The indentation is the leading whitespace of the first replaced line. It is prefixed
            // to every line of the new text, blank ones included.
            var whitespaceAfter = TextUtilities.GetWhitespaceAfter(document, firstLine.Offset);
            var indentString = document.GetText(whitespaceAfter);

            foreach (var line in doc.Lines)
            {
                doc.Replace(line, indentString + doc.GetText(line));
            }

            var lastLine = document.GetLineByNumber(Endline);
            var segment = new TextSegment { StartOffset = firstLine.Offset, EndOffset = lastLine.EndOffset };
            document.Replace(segment, doc.Text);
        }
        #endregion
    }
}
