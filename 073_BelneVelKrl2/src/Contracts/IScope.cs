/*
 * A scope is anything that owns a symbol table, and the table links back to it through its Scope
 * property.
 */
namespace BelneVel.Krl2.Contracts
{
  public interface IScope
  {
    ISymbolTable SymbolTable { get; }
  }
}
