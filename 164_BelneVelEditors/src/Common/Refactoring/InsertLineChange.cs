/*
 * Inserts a new line of text, either after a given line or at the very top of the document when
 * the line is 0, and can copy the indentation of the line it follows.
 */
using ICSharpCode.AvalonEdit.Document;
using System;

namespace BelneVel.Editors.Common.Refactoring
{
    public class InsertLineChange : ChangeBase
    {
        public InsertLineChange(string filePath, int line, string newLineText, bool keepLineIndent = true)
            : base(filePath)
        {
            Line = line;
            NewLineText = newLineText;
            KeepLineIndent = keepLineIndent;
        }

        public bool KeepLineIndent { get; set; }

        public string NewLineText { get; set; }

        public override void Perform(TextDocument document)
        {
            if (this.Line == 0)
            {
                document.Insert(0, this.NewLineText + Environment.NewLine);
            }
            else
            {
                DocumentLine line = document.GetLineByNumber(this.Line);
                if (this.KeepLineIndent)
                {
                    ISegment whitespaceAfter = TextUtilities.GetWhitespaceAfter(document, line.Offset);
                    // The new text's leading spaces and tabs are replaced by the target line's own
                    // leading whitespace. For example, target "    x = 1" and text "\ty" give "
                    // y". The result is stored back into NewLineText.
                    this.NewLineText = document.GetText(whitespaceAfter) + this.NewLineText.TrimStart(' ', '\t');
                }
                // The break comes first and then the text, so the text becomes the line right
                // after the target line.
                document.Insert(line.EndOffset, Environment.NewLine + this.NewLineText);
            }
        }
    }
}
