namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The SLIN segment of a spline block.
    /// </summary>
    public interface IKrlLinearSplineStatement : IKrlSplineSegment, IKrlMovementStatement
    {
    }
}
