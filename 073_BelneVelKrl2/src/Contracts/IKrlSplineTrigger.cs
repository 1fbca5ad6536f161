/*
 * Describes a trigger that is part of a spline block and exposes the trigger it wraps.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlSplineTrigger : IKrlSplineElement, IKrlStatement, ICommentedItem
    {
        IKrlTrigger Trigger { get; }
    }
}
