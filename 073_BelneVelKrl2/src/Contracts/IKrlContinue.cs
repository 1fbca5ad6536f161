namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The CONTINUE statement.
    /// </summary>
    public interface IKrlContinue : IKrlInstructionFlow
    {
    }
}
