namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The SPTP spline motion.
    /// </summary>
    public interface IKrlSPtpStatement : IKrlSplineSegment, IKrlMovementStatement
    {
    }
}
