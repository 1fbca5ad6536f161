/*
 * Commentable statement container that links to its until node.
 */
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlRepeat : IKrlStatement, IStatementContainer, ICommentedItem
    {
        IKrlUntil Until { get; }
    }
}
