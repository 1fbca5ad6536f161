// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>One line of a <see cref="TextDocument"/>; Length excludes the line break, TotalLength includes it.</summary>
    public sealed class DocumentLine : ISegment
    {
        internal DocumentLine(TextDocument document, int lineNumber, int offset, int length, int delimiterLength)
        {
            this.Document = document;
            this.LineNumber = lineNumber;
            this.Offset = offset;
            this.Length = length;
            this.DelimiterLength = delimiterLength;
        }

        internal TextDocument Document { get; }

        public int LineNumber { get; internal set; }

        public int Offset { get; internal set; }

        public int Length { get; internal set; }

        public int DelimiterLength { get; internal set; }

        public int EndOffset => this.Offset + this.Length;

        public int TotalLength => this.Length + this.DelimiterLength;

        /// <summary>True once the line was removed from its document.</summary>
        public bool IsDeleted { get; internal set; }

        public DocumentLine NextLine => this.IsDeleted || this.LineNumber >= this.Document.LineCount ? null : this.Document.GetLineByNumber(this.LineNumber + 1);

        public DocumentLine PreviousLine => this.IsDeleted || this.LineNumber <= 1 ? null : this.Document.GetLineByNumber(this.LineNumber - 1);

        /// <summary>The text of the line without its line break.</summary>
        public string Text => this.Document.GetText(this.Offset, this.Length);

        public override string ToString() => "[DocumentLine Number=" + this.LineNumber + " Offset=" + this.Offset + " Length=" + this.Length + "]";
    }
}
