namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The PUBLIC modifier.
    /// </summary>
    public interface IKrlPublicModifier : IKrlNode
    {
    }
}
