using System.Collections.Generic;

namespace BelneVel.AtomsServices.Interfaces.TextEditor 
{
    /// <summary>
    /// Provides a set of members for dealing with a text document.
    /// </summary>
    public interface ITextDocument
    {
        /// <summary>
        /// Each line is exposed as an IDocumentLine; the sequence is lazy, so it reflects the
        /// document at the time it is enumerated.
        /// </summary>
        IEnumerable<IDocumentLine> Lines { get; }
        
        /// <summary>
        /// Opens a batch of edits. Each call should be matched by one EndUpdate call.
        /// </summary>
        void BeginUpdate();
        
        /// <summary>
        /// Closes the batch opened by BeginUpdate.
        /// </summary>
        void EndUpdate();

        /// <summary>
        /// Offset is a character position in the same coordinates used by GetText and Replace.
        /// </summary>
        IDocumentLine GetLineByOffset(int offset);

        /// <summary>
        /// Get a specific text segment from the document, with specific offset and length.
        /// </summary>
        /// <param name="segment">The segment from which to get the text.</param>
        /// <returns>Returns the segment text.</returns>
        string GetText(ITextSegment segment);

        /// <summary>
        /// Returns the text located between the given offset and length.
        /// </summary>
        /// <param name="offset">The beginning of the text.</param>
        /// <param name="lenght">The length of the text</param>
        string GetText(int offset, int lenght);

        /// <summary>
        /// Replaces the text in the given offset and length with a new text value.
        /// </summary>
        /// <param name="offset">The start offset of the text to replace</param>
        /// <param name="length">The length of the text</param>
        void Replace(int offset, int length, string text);

        /// <summary>
        /// Looks up a line by its number rather than by a character offset.
        /// </summary>
        IDocumentLine GetLineByNumber(int lineNumber);
    }
}
