namespace BelneVel.Krl2.Contracts
{
    using System.Collections.Generic;

    /// <summary>
    /// An interface for a declaration containing an identifier.
    /// </summary>
    public interface IIdentifierDeclaration : IKrlDeclaration
    {
        /// <summary>
        /// Gets the identifier of the declaration.
        /// </summary>
        IKrlIdentifier Identifier { get; }

        /// <summary>
        /// Returns a list of all references to this declaration.
        /// </summary>
        IEnumerable<IKrlIdentifierReference> GetReferences();
    }
}
