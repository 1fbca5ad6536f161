/*
 * Kinds of snippet macro, Completion being the default zero value.
 */
namespace BelneVel.Editors.Common.Snippets
{
    public enum MacroType
    {
        Completion,

        Conversion,

        Insertion,

        Activation,

        Deactivation
    }
}
