namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The LIN motion statement.
    /// </summary>
    public interface IKrlLinStatement : IKrlMovementStatement, IMotionBlending
    {
    }
}
