/*
 * Combines spline segment, help point and movement contracts, adding an Angel expression.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlCircularSplineStatement :
        IKrlSplineSegment,
        IKrlHelpPointMovement,
        IKrlMovementStatement
    {
        IKrlAddition Angel { get; }
    }
}
