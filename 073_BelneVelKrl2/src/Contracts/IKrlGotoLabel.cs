/*
 * Commentable label statement with its identifier and a lookup of the goto statements linked to
 * it.
 */
using System.Collections.Generic;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlGotoLabel : IKrlStatement, ICommentedItem
    {
        IKrlIdentifier Identifier { get; }

        IEnumerable<IKrlGoto> GetGotoStatements();
    }
}
