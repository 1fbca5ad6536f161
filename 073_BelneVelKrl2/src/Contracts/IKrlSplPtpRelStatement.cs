namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The SPTP_REL segment of a PTP spline block.
    /// </summary>
    public interface IKrlSplPtpRelStatement : IKrlRelativeSplineSegment
    {
    }
}
