namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The SPTP_REL spline motion.
    /// </summary>
    public interface IKrlSPtpRelStatement : IKrlRelativeSplineStatement
    {
    }
}
