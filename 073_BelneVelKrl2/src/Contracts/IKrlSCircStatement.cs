/*
 * Spline segment with help-point movement and point resolution, and an added angle expression.
 */
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlSCircStatement : IKrlSplineSegment, IKrlPointResolver, IKrlHelpPointMovement
    {
        IKrlAddition Angle { get; }
    }
}
