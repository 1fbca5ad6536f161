namespace BelneVel.Krl2.Document
{
    /// <summary>
    /// A segment of text with offset and length.
    /// </summary>
    public interface ISegment
    {
        /// <summary>
        /// Offset plus Length, for example offset 4 and length 3 give 7.
        /// </summary>
        int EndOffset { get; }

        int Length { get; }

        int Offset { get; }
    }
}
