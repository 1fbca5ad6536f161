namespace BelneVel.Krl2.Contracts
{
    using System.Collections;
    using System.Collections.Generic;

    using BelneVel.Krl2.Annotations;

    /// <summary>
    /// The declaration section of a data file; lookups by name return null when nothing matches.
    /// </summary>
    public interface IDeclarationList : IKrlFilePart, IScope, IList<IKrlDeclaration>
    {
        /// <summary>
        /// Gets the endDat statement if it exists, otherwise null.
        /// </summary>
        IKrlKeyword EndDat { get; }

        /// <summary>
        /// Identifier that names the declaration list.
        /// </summary>
        IKrlIdentifier Identifier { get; }

        /// <summary>
        /// Gets the publicity of the DeclarationList.
        /// </summary>
        bool Public { get; }

        /// <summary>
        /// Provides functionality to accept a IStatementVisitor.
        /// </summary>
        /// <param name="visitor">
        /// The visitor that should be used for processing the statement.
        /// </param>
        void AcceptVisitor([NotNull] IStatementVisitor visitor);

        /// <summary>
        /// Gets the declarations of type <typeparamref name="T"/>, in their order.
        /// </summary>
        /// <typeparam name="T">The kind of declaration.</typeparam>
        /// <returns>The declarations of that type.</returns>
        System.Collections.Generic.IEnumerable<T> GetDeclarations<T>() where T : IKrlDeclaration;

        /// <summary>
        /// Gets an IKrlDeclaration by the specified name. A null will be returned if no match will be found.
        /// </summary>
        /// <param name="name">
        /// The name of the variable that should be returned.
        /// </param>
        IIdentifierDeclaration GetDeclaration(string name);

        /// <summary>
        /// Gets the declaration of the specified identifier reference.
        /// </summary>
        /// <typeparam name="T">
        /// The type of the identifier reference.
        /// </typeparam>
        /// <param name="identifierReference">
        /// The identifier reference that should be queried.
        /// </param>
        /// <returns>
        /// Returns the declaration if successful, otherwise null.
        /// </returns>
        T GetDeclaration<T>(IKrlIdentifierReference identifierReference)
            where T : IKrlDeclaration;

        /// <summary>
        /// Gets an IKrlDeclaration by the specified name. A null will be returned if no match will be found.
        /// </summary>
        /// <param name="name">
        /// The name of the variable that should be returned.
        /// </param>
        T GetDeclaration<T>(string name)
            where T : IIdentifierDeclaration;
    }
}
