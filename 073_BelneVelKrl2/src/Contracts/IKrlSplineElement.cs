/*
 * Commentable statement that belongs to a spline block, reachable through Block.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlSplineElement : IKrlStatement, ICommentedItem
    {
        IKrlSplineBlock Block { get; }
    }
}
