namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The CONST modifier.
    /// </summary>
    public interface IKrlConstantModifier : IKrlNode
    {
    }
}
