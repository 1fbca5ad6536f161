namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The condition part that ends a loop (UNTIL).
    /// </summary>
    public interface IKrlLoopEvaluator : IKrlNode
    {
    }
}
