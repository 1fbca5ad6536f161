namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// An EXT declaration.
    /// </summary>
    public interface IKrlExternalProgram : IKrlExternalBase
    {
    }
}
