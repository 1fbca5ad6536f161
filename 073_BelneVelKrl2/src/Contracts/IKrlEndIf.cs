/*
 * Commentable node that ends an if statement and links back to its IKrlIf.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlEndIf : IKrlNode, ICommentedItem
    {
        IKrlIf If { get; }
    }
}
