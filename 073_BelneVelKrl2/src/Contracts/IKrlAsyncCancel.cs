namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The ASYCANCEL statement.
    /// </summary>
    public interface IKrlAsyncCancel : IKrlAsyncStatement
    {
    }
}
