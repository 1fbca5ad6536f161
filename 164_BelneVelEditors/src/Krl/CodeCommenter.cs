using System;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;

namespace BelneVel.Editors.Krl
{
    /// <summary>
    /// Comments lines out and in again with a line comment marker (";" for KRL and INI, "//" for
    /// C#): put at the start of the line or, with <see cref="CommentMode.BeginOfText"/>, in front of
    /// its first character that is not white space; uncommenting removes one marker found there.
    /// </summary>
    public class CodeCommenter
    {
        public CodeCommenter(CommentMode mode)
        {
            this.Mode = mode;
        }

        public CommentMode Mode { get; }

        /// <summary>
        /// The line comment marker.
        /// </summary>
        public string CommentMarker { get; set; } = ";";

        public void CommentLine(TextEditor editor, DocumentLine line)
        {
            this.CommentLine(editor.Document, line);
        }

        /// <summary>
        /// Puts the marker into the line.
        /// </summary>
        public void CommentLine(TextDocument document, DocumentLine line)
        {
            int offset = this.Mode == CommentMode.BeginOfLine ? line.Offset : TextUtilities.GetLeadingWhitespace(document, line).EndOffset;
            document.Insert(offset, this.CommentMarker);
        }

        /// <summary>
        /// Comments every line of the selection that is not blank, in one undo step.
        /// </summary>
        public void CommentSelection(TextEditor editor)
        {
            this.ForSelectedLines(editor, (document, line) =>
            {
                if (document.GetText(line).Trim().Length > 0)
                {
                    this.CommentLine(document, line);
                }
            });
        }

        public void UncommentLine(TextEditor editor, DocumentLine line)
        {
            this.UncommentLine(editor.Document, line);
        }

        /// <summary>
        /// Removes the marker found at the start of the line's text, if any.
        /// </summary>
        public void UncommentLine(TextDocument document, DocumentLine line)
        {
            int offset = TextUtilities.GetLeadingWhitespace(document, line).EndOffset;
            int length = this.CommentMarker.Length;
            if (offset + length <= line.EndOffset && document.GetText(offset, length) == this.CommentMarker)
            {
                document.Remove(offset, length);
            }
        }

        /// <summary>
        /// Uncomments every line of the selection, in one undo step.
        /// </summary>
        public void UncommentSelection(TextEditor editor)
        {
            this.ForSelectedLines(editor, this.UncommentLine);
        }

        /// <summary>
        /// The lines the selection touches; a selection ending at the start of a line leaves that
        /// line out.
        /// </summary>
        private void ForSelectedLines(TextEditor editor, Action<TextDocument, DocumentLine> action)
        {
            TextDocument document = editor.Document;
            int start = editor.SelectionStart;
            int end = start + editor.SelectionLength;
            int firstLine = document.GetLineByOffset(start).LineNumber;
            DocumentLine last = document.GetLineByOffset(end);
            int lastLine = last.LineNumber;
            if (lastLine > firstLine && end == last.Offset)
            {
                lastLine--;
            }

            document.BeginUpdate();
            try
            {
                for (int number = firstLine; number <= lastLine; number++)
                {
                    action(document, document.GetLineByNumber(number));
                }
            }
            finally
            {
                document.EndUpdate();
            }
        }
    }
}
