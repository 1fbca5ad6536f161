/*
 * Commentable identifier declaration whose Function is annotated CanBeNull, so callers must handle
 * a null result.
 */
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlExternalBase : IIdentifierDeclaration, ICommentedItem
    {
        [CanBeNull]
        IKrlFunction Function { get; }
    }
}
