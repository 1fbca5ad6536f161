/*
 * Commentable goto statement with its identifier and a lookup of the target label.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlGoto : IKrlStatement, ICommentedItem
    {
        IKrlIdentifier Identifier { get; }

        IKrlGotoLabel GetTargetLabel();
    }
}
