namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The SLIN spline motion.
    /// </summary>
    public interface IKrlSLinStatement : IKrlSplineSegment, IKrlMovementStatement
    {
    }
}
