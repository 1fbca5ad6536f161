namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// A declaration that introduces a type (ENUM or STRUC).
    /// </summary>
    public interface ITypeDeclaration : IIdentifierDeclaration, IKrlCanBeGlobal
    {
    }
}
