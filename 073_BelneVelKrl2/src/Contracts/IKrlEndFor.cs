/*
 * Commentable node that ends a for statement and links back to its IKrlFor.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlEndFor : IKrlNode, ICommentedItem
    {
        IKrlFor For { get; }
    }
}
