namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// A statement that controls the program flow.
    /// </summary>
    public interface IKrlInstructionFlow : IKrlStatement
    {
    }
}
