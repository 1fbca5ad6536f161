namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The exclamation mark standing for a motion without a point.
    /// </summary>
    public interface IKrlNoPointOperator : IKrlNode
    {
    }
}
