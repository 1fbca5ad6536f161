/*
 * Exposes a first and a second culture for symbol table views.
 */
using System.Globalization;

namespace BelneVel.SymbolTable.Interfaces
{
  public interface ISymbolTableViewModel
  {
    CultureInfo FirstCulture { get; }

    CultureInfo SecondCulture { get; }
  }
}
