namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// A spline motion with a relative target point.
    /// </summary>
    public interface IKrlRelativeSplineStatement : IKrlSplineSegment, IKrlMovementStatement
    {
    }
}
