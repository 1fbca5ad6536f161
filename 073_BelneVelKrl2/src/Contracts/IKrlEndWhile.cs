/*
 * Commentable node that ends a while statement and links back to its IKrlWhile.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlEndWhile : IKrlNode, ICommentedItem
    {
        IKrlWhile While { get; }
    }
}
