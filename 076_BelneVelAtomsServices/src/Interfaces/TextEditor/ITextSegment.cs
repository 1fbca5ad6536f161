namespace BelneVel.AtomsServices.Interfaces.TextEditor 
{
    /// <summary>
    /// Defines a contract for classes that are describing a part of a text document.
    /// </summary>
    public interface ITextSegment
    {
        /// <summary>
        /// Gets the starting offset of this segment inside the TextDocument in which this text segment belongs.
        /// </summary>
        int Offset { get; }

        /// <summary>
        /// Gets the length of the segment.
        /// </summary>
        int Length { get; }

        /// <summary>
        /// Gets the end offset of the segment.
        /// </summary>
        int EndOffset { get; }
    }
}
