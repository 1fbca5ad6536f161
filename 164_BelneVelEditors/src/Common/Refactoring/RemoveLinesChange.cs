using ICSharpCode.AvalonEdit.Document;

namespace BelneVel.Editors.Common.Refactoring
{
    /// <summary>
    /// Implements a change that removes whole lines of text.
    /// </summary>
    public class RemoveLinesChange : ChangeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveLinesChange"/> class.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="startLine">The start line.</param>
        /// <param name="endLine">The end line.</param>
        public RemoveLinesChange(string filePath, int startLine, int endLine)
            : base(filePath)
        {
            this.Line = startLine;
            this.EndLine = endLine;
            this.InvolvedLines = new LineSpan(startLine, endLine);
        }

        /// <summary>
        /// Gets the end line.
        /// </summary>
        public int EndLine { get; private set; }

        /// <summary>
        /// Performs the change on the refactoring data.
        /// </summary>
        /// <param name="document">The document to perform the change on.</param>
        public override void Perform(TextDocument document)
        {
            DocumentLine startLine = document.GetLineByNumber(this.Line);

            int nextLineAfterEndNumber = this.EndLine + 1;

            // Same as EndLine < LineCount: a line follows, so removing up to its start also takes
            // EndLine's line break, whatever its length. Example: removing lines 2 to 3 of 5 cuts
            // from the start of line 2 to the start of line 4.
            if (document.LineCount + 1 > nextLineAfterEndNumber)
            {
                DocumentLine nextLineAfterEndLine = document.GetLineByNumber(nextLineAfterEndNumber);
                document.Remove(new TextSegment { StartOffset = startLine.Offset, EndOffset = nextLineAfterEndLine.Offset });
            }
            else
            {
                // EndLine is the last line and has no break. The Min keeps the end within the
                // document, and the break before Line remains.
                DocumentLine endLine = document.GetLineByNumber(this.EndLine);
                document.Remove(new TextSegment { StartOffset = startLine.Offset, EndOffset = System.Math.Min(endLine.EndOffset + System.Environment.NewLine.Length, document.TextLength) });
            }
        }
    }
}
