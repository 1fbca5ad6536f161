/*
 * The symbol table of a scope, keyed by identifier name. Since an entry can hold references
 * without a declaration, ContainsDeclaration and DeclarationCount separate declared names from
 * names that are only referenced. TryGetDeclaration returns the declaration as the requested node
 * type T.
 */
using System.Collections.Generic;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
  public interface ISymbolTable : IEnumerable<SymbolTableEntry>
  {
    int Count { get; }

    IScope Scope { get; }

    ISymbolTableEntry this[string identifier] { get; }

    bool Contains(string identifierName);

    bool ContainsDeclaration(string identifierName);

    bool TryGetSymbol(string identifierName, out ISymbolTableEntry symbolTableEntry);

    bool TryGetDeclaration<T>(string identifierName, out T declaration) where T : class, IKrlNode;

    int DeclarationCount { get; }
  }
}
