using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
  /// <summary>
  ///   A <see cref="SymbolTable" /> stores all symbols of a certain <see cref="IScope" /> and
  ///   contains information about type and references to those symbols.
  /// </summary>
  [DebuggerDisplay("Scope={Scope}; SymbolsCount={Count}")]
  public class SymbolTable : ISymbolTable, IEnumerable<SymbolTableEntry>
  {
    /// <summary>
    /// Keys are always lower-cased with ToLowerInvariant, so every lookup here is case-insensitive.
    /// </summary>
    private readonly Dictionary<string, SymbolTableEntry> symbols = new Dictionary<string, SymbolTableEntry>();

    public SymbolTable(IScope scope)
    {
      Scope = scope;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    public IEnumerator<SymbolTableEntry> GetEnumerator()
    {
      return symbols.Values.GetEnumerator();
    }

    /// <summary>
    ///   Gets the number of symbols currently available in this scope.
    /// </summary>
    /// <value>The symbols.</value>
    public int Count
    {
      get { return symbols.Count; }
    }

    /// <summary>
    ///   Gets the scope where this <see cref="SymbolTable" /> belongs to.
    /// </summary>
    /// <value>The scope.</value>
    public IScope Scope { get; private set; }

    /// <summary>
    ///   Gets the <see cref="ISymbolTableEntry" /> with the specified identifier name, creating it if it does not exist.
    /// </summary>
    public ISymbolTableEntry this[string identifierName]
    {
      // Reading the indexer adds an empty entry for an unknown name, which changes Count and makes
      // Contains true afterwards. Use TryGetSymbol to look a name up without adding it.
      get
      {
        var name   = identifierName.ToLowerInvariant();
        SymbolTableEntry entry;

        if (!symbols.TryGetValue(name, out entry))
        {
          entry          = new SymbolTableEntry(this, name);
          symbols[name] = entry;
        }

        return entry;
      }
    }

    public bool Contains(string identifierName)
    {
      var name = identifierName.ToLowerInvariant();
      return symbols.ContainsKey(name);
    }

    public bool ContainsDeclaration(string identifierName)
    {
      SymbolTableEntry entry;
      // An entry made only through references or the indexer counts as undeclared.
      return symbols.TryGetValue(identifierName.ToLowerInvariant(), out entry) && entry.Declarations.Count > 0;
    }

    public bool TryGetSymbol(string identifierName, out ISymbolTableEntry symbolTableEntry)
    {
      SymbolTableEntry entry;
      if (symbols.TryGetValue(identifierName.ToLowerInvariant(), out entry))
      {
        symbolTableEntry = entry;
        return true;
      }

      symbolTableEntry = null;
      return false;
    }

    /// <summary>
    /// The first declaration that matches wins. Each identifier is tested first and then its
    /// Parent, so a declaration node such as a StrucMember can be found through its identifier.
    /// </summary>
    public bool TryGetDeclaration<T>(string identifierName, out T declaration) where T : class, IKrlNode
    {
      ISymbolTableEntry entry;

      if (TryGetSymbol(identifierName, out entry))
      {
        foreach (var identifier in entry.Declarations)
        {
          var decl = identifier as T;
          if (decl != null)
          {
            declaration = decl;
            return true;
          }
          decl = identifier.Parent as T;
          if (decl != null)
          {
            declaration = decl;
            return true;
          }
        }
      }
      declaration = null;
      return false;
    }

    public int DeclarationCount
    {
      // Duplicate declarations of one name each count separately.
      get { return symbols.Values.Sum(x => x.Declarations.Count); }
    }
  }
}
