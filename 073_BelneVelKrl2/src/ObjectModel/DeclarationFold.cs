/*
 * Models a ";FOLD" marker inside a declaration section. The text after the keyword is kept in the
 * inherited Comment, and the matching end marker is linked later through SetEndFold.
 */
using System;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
  internal class DeclarationFold : Declaration, IKrlFold, IInternalFold
  {
    public void SetEndFold(IKrlEndFold endFold)
    {
      // EndFold stays null until this is called.
      EndFold = endFold;
    }

    /// <inheritdoc/>
    public override object Clone()
    {
      // EndFold is not copied, so the clone starts without a linked end marker.
      return new DeclarationFold { Value = Value, Line = Line, Column = Column, EndColumn = EndColumn, ParsedToLine = ParsedToLine };
    }

    /// <inheritdoc/>
    public IKrlEndFold EndFold { get; private set; }

    /// <inheritdoc />
    public string Value
    {
      get { return this.Comment; }
      set { this.Comment = value; }
    }

    /// <inheritdoc />
    public override string ToKrl(IFormatterContext context)
    {
      var result = new StringBuilder();
      result.Append(";FOLD");
      // A null or empty Value gives just ";FOLD", while "Motion" gives ";FOLD Motion".
      if (!string.IsNullOrEmpty(Value))
      {
        result.Append(" ");
        result.Append(Value);
      }

      return result.ToString();
    }

    /// <inheritdoc />
    public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
    {
      if (visitor == null)
      {
        throw new ArgumentNullException("visitor");
      }

      visitor.VisitFold(this);
    }
  }
}
