/*
 * Sorts characters into five classes; Other is 0, the default value.
 */
namespace BelneVel.Krl2.Document
{
    /// <summary>
    /// Classifies characters.
    /// </summary>
    public enum CharacterClass
    {
        Other,
        Whitespace,
        IdentifierPart,
        LineTerminator,
        CombiningMark
    }
}
