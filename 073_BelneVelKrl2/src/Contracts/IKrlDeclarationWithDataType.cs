namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// A declaration that names a data type.
    /// </summary>
    public interface IKrlDeclarationWithDataType : IKrlDeclarationWithModifiers
    {
        IKrlDataType Type { get; }
    }
}
