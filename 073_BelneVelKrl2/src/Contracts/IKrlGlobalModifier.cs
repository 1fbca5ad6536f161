namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The GLOBAL modifier.
    /// </summary>
    public interface IKrlGlobalModifier : IKrlNode
    {
    }
}
