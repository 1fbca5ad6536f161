/*
 * Commentable statement contract whose only own member is an axis number expression.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlAsyncStatement : IKrlStatement, ICommentedItem
    {
         IKrlExpression AxisNumber { get; }
    }
}
