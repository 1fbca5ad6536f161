namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// An EXTFCTP declaration.
    /// </summary>
    public interface IKrlExternalFunctionPointer : IKrlExternalBase
    {
    }
}
