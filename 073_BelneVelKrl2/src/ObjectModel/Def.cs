using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Parsing;

namespace BelneVel.Krl2.ObjectModel
{
  /// <summary>
  /// Represents the DEF keyword inside a <see cref="KrlFunction"/>
  /// </summary>
  internal class Def : KrlElement, IKrlDef
  {
    /// <summary>
    /// The <see cref="Function"/> the keyword belongs to
    /// </summary>
    public Function Function { get; internal set; }

    /// <inheritdoc/>
    public override object Clone()
    {
      return new Def() { Line = Line, Column = Column, ParsedToLine = ParsedToLine, EndColumn = EndColumn };
    }

    /// <inheritdoc/>
    public override string ToKrl(IFormatterContext context)
    {
      // Which keyword is written depends on the owning function, so Function has to be set before
      // ToKrl is called.
      return Function.IsProgram ? "DEF" : "DEFFCT";
    }
  }
}
