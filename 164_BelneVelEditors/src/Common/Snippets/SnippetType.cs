/*
 * Snippet kinds, expansion or surrounds-with, with Expansion as the default.
 */
namespace BelneVel.Editors.Common.Snippets
{
    public enum SnippetType
    {
        Expansion,

        SurroundsWith
    }
}
