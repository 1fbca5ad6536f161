using System;
using ICSharpCode.AvalonEdit.Document;

namespace BelneVel.Editors.Common.Refactoring
{
    /// <summary>
    /// Replaces a complete line.
    /// </summary>
    public class ReplaceLineChange : ChangeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReplaceLineChange"/> class.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="line">The line.</param>
        /// <param name="newText">The NEW text.</param>
        /// <param name="keepLineIndent">if set to <c>true</c> [keep line indent].</param>
        public ReplaceLineChange(string filePath, int line, string newText, bool keepLineIndent = true)
            : base(filePath)
        {
            this.Line = line;
            this.NewText = newText;
            this.KeepLineIndent = keepLineIndent;
            this.InvolvedLines = new LineSpan(line, line);
        }

        /// <summary>
        /// Gets if the change will remove the indent of the old line.
        /// </summary>
        /// <value>
        /// If <c>true</c> the change will remove indent.
        /// </value>
        public bool KeepLineIndent { get; set; }

        /// <summary>
        /// Gets the new value.
        /// </summary>
        public string NewText { get; private set; }

        /// <summary>
        /// Performs the change on the refactoring data.
        /// </summary>
        /// <param name="document">The document to perform the change on.</param>
        public override void Perform(TextDocument document)
        {
            DocumentLine line = document.GetLineByNumber(this.Line);
            // The indent is the run of spaces and tabs at the line start. On an all-blank line the
            // indent is the whole line, and NewText is inserted after it.
            ISegment indentSegment = TextUtilities.GetWhitespaceAfter(document, line.Offset);
            // The segment ends at EndOffset, so the line break is untouched.
            var changeSegment = new TextSegment { StartOffset = indentSegment.EndOffset, Length = line.EndOffset - indentSegment.EndOffset };
            // The old indent always stays. Leading spaces and tabs of NewText are dropped so the
            // indent is not doubled. Example: old "    PTP P1" with new "\tLIN P2" gives "    LIN
            // P2".
            document.Replace(changeSegment, this.NewText.TrimStart(new char[] { ' ', '\t' }));
        }
    }
}
