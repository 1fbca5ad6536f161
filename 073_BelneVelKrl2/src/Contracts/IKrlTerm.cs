namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// A single term of an expression.
    /// </summary>
    public interface IKrlTerm : IKrlNode
    {
    }
}
