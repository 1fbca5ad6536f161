/*
 * Function contract that is at once a file part, a scope and a statement container. It ties its
 * Def and End nodes, identity, global flag, parameters and return type to queries for calls,
 * declarations, identifier references, statements by line, type declarations and comments.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlFunction : IKrlFilePart, IScope, IStatementContainer, ICommentedItem
    {
        IKrlEnd End { get; }

        IKrlDef Def { get; }

        bool Global { get; }

        IKrlGlobalModifier GlobalStatement { get; }

        IKrlIdentifier Id { get; }

        bool IsModuleFunction { get; }

        bool IsProgram { get; }

        string Name { get; }

        /// <summary>
        /// The parameters defined on the function.
        /// </summary>
        IList<IKrlParameterDefinition> ParameterDefinitions { get; }

        IKrlDataType ReturnType { get; }

        void AcceptVisitor(IStatementVisitor visitor);

        /// <summary>
        /// The four GetCalls overloads combine an optional signature-match flag with an optional
        /// SearchScope.
        /// </summary>
        IEnumerable<IKrlCall> GetCalls(SearchScope scope);

        IEnumerable<IKrlCall> GetCalls();

        IEnumerable<IKrlCall> GetCalls(bool matchSignature);

        IEnumerable<IKrlCall> GetCalls(bool matchSignature, SearchScope scope);

        IKrlDeclaration GetDeclaration(string declarationName);

        IEnumerable<IKrlIdentifierReference> GetIdReferences();

        /// <summary>
        /// Identifier reference lookups can be narrowed by name and take an optional
        /// withoutDeclaration flag.
        /// </summary>
        IEnumerable<IKrlIdentifierReference> GetIdReferences(bool withoutDeclaration);
        
        IEnumerable<IKrlIdentifierReference> GetIdReferences(string referenceName);

        IEnumerable<IKrlIdentifierReference> GetIdReferences(string referenceName, bool withoutDeclaration);

        string GetSignatureString();

        /// <summary>
        /// Generic lookup by line number; the class constraint limits T to reference types.
        /// </summary>
        T GetStatement<T>(int lineNumber) where T : class;

        /// <summary>
        /// T must be a class that implements ITypeDeclaration.
        /// </summary>
        T GetTypeDeclaration<T>(string typeName) where T : class, ITypeDeclaration;

        /// <summary>
        /// Comments come either as file-part comment nodes or as plain strings.
        /// </summary>
        IEnumerable<IFilePartComment> GetCommentParts();
        IEnumerable<string> GetComments();
    }
}
