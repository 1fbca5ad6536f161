namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// An operator inside an expression.
    /// </summary>
    public interface IKrlOperator : IKrlNode
    {
    }
}
