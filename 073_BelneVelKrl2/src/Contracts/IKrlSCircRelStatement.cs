/*
 * Relative spline circle segment that combines relative spline, segment, point resolution and
 * help-point movement contracts, and adds an angle expression.
 */
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlSCircRelStatement : IKrlRelativeSplineStatement, IKrlSplineSegment, IKrlPointResolver, IKrlHelpPointMovement
    {
        IKrlAddition Angle { get; }
    }
}
