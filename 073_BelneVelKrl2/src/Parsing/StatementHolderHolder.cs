/*
 * Holds one settable IStatementHolder reference and nothing else.
 */
namespace BelneVel.Krl2.Parsing {
  using BelneVel.Krl2.Interfaces;

  public class StatementHolderHolder {
    public IStatementHolder StatementHolder { get; set; }
  }
}
