namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The SPTP segment of a PTP spline block.
    /// </summary>
    public interface IKrlPtpSpline : IKrlSplineSegment, IKrlMovementStatement
    {
    }
}
