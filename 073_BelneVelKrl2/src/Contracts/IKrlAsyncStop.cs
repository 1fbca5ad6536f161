namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The ASYSTOP statement.
    /// </summary>
    public interface IKrlAsyncStop : IKrlAsyncStatement
    {
    }
}
