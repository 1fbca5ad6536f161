/*
 * A version of a text source that can be compared by age with another of the same document, list
 * the changes to it, and map an offset onto it.
 */
using System.Collections.Generic;

namespace BelneVel.Krl2.Document
{
    /// <summary>
    /// Represents a version of a text source.
    /// </summary>
    public interface ITextSourceVersion
    {
        bool BelongsToSameDocumentAs(ITextSourceVersion other);

        int CompareAge(ITextSourceVersion other);

        IEnumerable<TextChangeEventArgs> GetChangesTo(ITextSourceVersion other);

        int MoveOffsetTo(ITextSourceVersion other, int oldOffset, AnchorMovementType movement = AnchorMovementType.Default);
    }
}
