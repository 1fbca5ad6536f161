namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// An EXTFCT declaration.
    /// </summary>
    public interface IKrlExternalFunction : IKrlExternalBase
    {
    }
}
