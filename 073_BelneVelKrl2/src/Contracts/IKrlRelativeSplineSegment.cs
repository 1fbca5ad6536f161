/*
 * A spline segment movement that exposes its relative direction as a RelativeType value.
 */
using BelneVel.Krl2.DataModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlRelativeSplineSegment :
        IKrlSplineSegment,
        IKrlMovementStatement
    {
        RelativeType RelativeDirection { get; }
    }
}
