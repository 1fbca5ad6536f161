namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// An EXTP declaration.
    /// </summary>
    public interface IKrlExternalProgramPointer : IKrlExternalBase
    {
    }
}
