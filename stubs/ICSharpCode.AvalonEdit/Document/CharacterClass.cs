// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>The kind of a character for word and whitespace searches.</summary>
    public enum CharacterClass
    {
        Other,
        Whitespace,
        IdentifierPart,
        LineTerminator,
        CombiningMark
    }
}
