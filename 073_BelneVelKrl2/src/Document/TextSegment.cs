namespace BelneVel.Krl2.Document
{
    /// <summary>
    /// A range of text given by start and end offset.
    /// </summary>
    public class TextSegment : ISegment
    {
        public int StartOffset { get; set; }

        public int EndOffset { get; set; }

        public int Length => EndOffset - StartOffset;

        int ISegment.Offset => StartOffset;
    }
}
