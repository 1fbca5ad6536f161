namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The EXIT statement.
    /// </summary>
    public interface IKrlExitStatement : IKrlInstructionFlow
    {
    }
}
