/*
 * One name in a symbol table, kept in two lists: the identifiers that declare it and those that
 * reference it. ContainsDeclaration tells whether any declaration is recorded.
 */
using System.Collections.Generic;

namespace BelneVel.Krl2.Contracts
{
  public interface ISymbolTableEntry
  {
    string Name { get; }

    IList<IKrlIdentifier> Declarations { get; }

    IList<IKrlIdentifier> References { get; }

    void AddDeclaration(IKrlIdentifier identifier);

    void AddReference(IKrlIdentifier idReference);

    bool ContainsDeclaration();

    ISymbolTable SymbolTable { get; }
  }
}
