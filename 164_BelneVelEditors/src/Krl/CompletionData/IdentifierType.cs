/*
 * Categories an identifier can fall into for completion, plus None and Unknown.
 */
namespace BelneVel.Editors.Krl.CompletionData
{
    internal enum IdentifierType
    {
        None,
        Type,
        VariableName,
        FunctionName,
        Unknown
    }
}
