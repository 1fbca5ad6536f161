namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The HALT statement.
    /// </summary>
    public interface IKrlHalt : IKrlInstructionFlow
    {
    }
}
