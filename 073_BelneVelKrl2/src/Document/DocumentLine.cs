namespace BelneVel.Krl2.Document
{
    /// <summary>
    /// One line of a <see cref="TextDocument"/>, without its line break.
    /// </summary>
    public sealed class DocumentLine : ISegment
    {
        internal DocumentLine(int lineNumber, int offset, int length)
        {
            LineNumber = lineNumber;
            Offset = offset;
            Length = length;
        }

        public int LineNumber { get; }

        public int Offset { get; }

        public int Length { get; }

        public int EndOffset => Offset + Length;
    }
}
