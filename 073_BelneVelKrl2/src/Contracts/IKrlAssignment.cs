/*
 * Commentable assignment statement contract that exposes the expression plus both an identifier
 * node and an identifier reference node.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlAssignment : IKrlStatement, ICommentedItem
    {
        IKrlExpression Expression { get; }
        IKrlIdentifier Identifier { get; }
        IKrlIdentifierReference IdReference { get; }
    }
}
