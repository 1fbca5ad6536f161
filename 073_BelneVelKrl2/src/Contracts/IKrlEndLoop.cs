/*
 * Commentable node that ends a loop statement and links back to its IKrlLoop.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlEndLoop : IKrlNode, ICommentedItem
    {
        IKrlLoop Loop{ get; }
    }
}
