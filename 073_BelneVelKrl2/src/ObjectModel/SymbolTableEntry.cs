using System;
using System.Collections.Generic;
using System.Diagnostics;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
  /// <summary>
  ///   A symbol table entry contains all information of a specific symbol. The name,
  ///   declaration, references, data type are public information.
  /// </summary>
  [DebuggerDisplay("{Name} - Declarations {Declarations.Count}, References {References.Count}")]
  public class SymbolTableEntry : ISymbolTableEntry
  {
    /// <summary>
    /// Name is stored as given; SymbolTable passes it already lower-cased.
    /// </summary>
    public SymbolTableEntry(ISymbolTable symbolTable, string name)
    {
      if (symbolTable == null)
      {
        throw new ArgumentNullException("symbolTable");
      }
      SymbolTable = symbolTable;
      Name        = name;
      Declarations = new List<IKrlIdentifier>();
      References   = new List<IKrlIdentifier>();
    }

    /// <summary>
    ///   Gets the name of symbol.
    /// </summary>
    /// <value>The name.</value>
    public string Name { get; }

    /// <summary>
    ///   Gets the symbol declarations. For most symbols the collection contains only one entry, but it can
    ///   contain more than one.
    /// </summary>
    /// <value>The declarations.</value>
    public IList<IKrlIdentifier> Declarations { get; }

    /// <summary>
    ///   Gets the symbol references.
    /// </summary>
    /// <value>The references.</value>
    public IList<IKrlIdentifier> References { get; }

    /// <summary>
    ///   Adds the declaration to this symbol.
    /// </summary>
    /// <param name="identifier">The declaration.</param>
    public void AddDeclaration(IKrlIdentifier identifier)
    {
      // Duplicates are neither checked nor merged, so repeated adds raise the count.
      this.Declarations.Add(identifier);
    }

    /// <summary>
    ///   Adds the reference to this identifier.
    /// </summary>
    /// <param name="idReference">The reference.</param>
    public void AddReference(IKrlIdentifier idReference)
    {
      // References are kept in the order added, and repeats are allowed.
      this.References.Add(idReference);
    }

    /// <summary>
    ///   Determines whether the symbol has at least one declaration.
    /// </summary>
    /// <returns><c>true</c> if the symbol is declared; otherwise, <c>false</c>.</returns>
    public bool ContainsDeclaration()
    {
      return Declarations.Count > 0;
    }

    public ISymbolTable SymbolTable { get; }
  }
}
