/*
 * Kinds of trigger a code completion request can carry, Default being zero.
 */
namespace BelneVel.Editors.Common.CodeCompletion
{
    public enum CompletionType
    {
        Default,
        ExplicitRequest,
        CompletionKey,
        ScopeChange,
        KeyToken,
        DirectiveToken
    }
}
