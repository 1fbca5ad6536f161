namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The ASYCONT statement.
    /// </summary>
    public interface IKrlAsyncContinue : IKrlAsyncStatement
    {
    }
}
