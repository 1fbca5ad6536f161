namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// An IMPORT declaration.
    /// </summary>
    public interface IKrlImport : IKrlDeclarationWithDataType, IIdentifierDeclaration
    {
    }
}
