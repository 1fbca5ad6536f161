namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The SPL spline segment.
    /// </summary>
    public interface IKrlSplStatement : IKrlSplineSegment, IKrlMovementStatement
    {
    }
}
