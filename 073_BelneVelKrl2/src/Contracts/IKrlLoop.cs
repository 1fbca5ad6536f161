/*
 * Commentable loop statement that contains statements and links to its end loop node.
 */
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlLoop : IKrlStatement, IStatementContainer, ICommentedItem
    {
        IKrlEndLoop EndLoop { get; }
    }
}
