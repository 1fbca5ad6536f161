/*
 * A relative spline segment with a help point, adding an Angel expression.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlSplCircRelStatement :
        IKrlRelativeSplineSegment,
        IKrlMovementStatement,
        IKrlHelpPointMovement
    {
        IKrlAddition Angel { get; }
    }
}
