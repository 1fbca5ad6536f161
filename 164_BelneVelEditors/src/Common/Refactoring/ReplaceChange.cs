using System.Diagnostics;
using ICSharpCode.AvalonEdit.Document;

namespace BelneVel.Editors.Common.Refactoring
{
    /// <summary>
    /// Replaces a portion of text with a new value.
    /// </summary>
    [DebuggerDisplay("Replace L: {Line}, C: {Column}, Length: {Length}")]
    public class ReplaceChange : ChangeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReplaceChange"/> class.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="line">The line.</param>
        /// <param name="column">The column.</param>
        /// <param name="length">The length.</param>
        /// <param name="newValue">The new value.</param>
        public ReplaceChange(string filePath, int line, int column, int length, string newValue)
            : base(filePath)
        {
            this.Line = line;
            this.Column = column;
            this.Length = length;
            this.NewValue = newValue;
            // Only this line's markers are cleared before the change, even if Length reaches past
            // its end or NewValue holds line breaks.
            this.InvolvedLines = new LineSpan(line, line);
        }

        /// <summary>
        /// Gets the length of the text to be replaced.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        public int Length { get; private set; }

        /// <summary>
        /// Gets the new value.
        /// </summary>
        public string NewValue { get; private set; }

        /// <summary>
        /// Performs the change on the refactoring data.
        /// </summary>
        /// <param name="document">The document to perform the change on.</param>
        public override void Perform(TextDocument document)
        {
            // Line and Column are 1-based. Example: if line 3 starts at offset 40, column 5 gives
            // offset 44, and Length 3 replaces offsets 44 to 46. A Length of 0 inserts.
            int offset = document.GetOffset(this.Line, this.Column);
            document.Replace(offset, this.Length, this.NewValue);
        }
    }
}
