namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The PTP motion statement.
    /// </summary>
    public interface IKrlPtpStatement : IKrlMovementStatement, IMotionBlending
    {
    }
}
