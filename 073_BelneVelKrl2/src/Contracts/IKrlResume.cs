namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The RESUME statement.
    /// </summary>
    public interface IKrlResume : IKrlInstructionFlow
    {
    }
}
