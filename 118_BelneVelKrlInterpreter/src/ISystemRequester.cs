namespace BelneVel.KrlInterpreter
{
    /// <summary>
    /// A requester with system rights: it may write values that are read-only for programs.
    /// </summary>
    public interface ISystemRequester : IRequester
    {
    }
}
