/*
 * Models the ";ENDFOLD" marker that closes a fold in a declaration section. The text after the
 * keyword is kept in the inherited Comment, and the opening marker is linked later through
 * SetFold.
 */
using System;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
  internal class DeclarationFoldEnd : Declaration, IKrlEndFold, IInternalEndFold
  {
    /// <inheritdoc/>
    public override object Clone()
    {
      // Fold is not copied, so the clone starts without a linked opening marker.
      return new DeclarationFoldEnd { Value = Value, Line = Line, Column = Column, EndColumn = EndColumn, ParsedToLine = ParsedToLine };
    }

    public void SetFold(IKrlFold fold)
    {
      // Fold stays null until this is called.
      Fold = fold;
    }

    /// <inheritdoc/>
    public IKrlFold Fold { get; private set; }

    /// <inheritdoc />
    public override string ToKrl(IFormatterContext context)
    {
      var result = new StringBuilder();
      result.Append(";ENDFOLD");
      // A null or empty Value gives just ";ENDFOLD", while "Motion" gives ";ENDFOLD Motion".
      if (!string.IsNullOrEmpty(Value))
      {
        result.Append(" ");
        result.Append(Value);
      }

      return result.ToString();
    }

    /// <inheritdoc />
    public string Value
    {
      get
      { return this.Comment; }
      set
      { this.Comment = value; }
    }

    /// <inheritdoc />
    public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
    {
      if (visitor == null)
      {
        throw new ArgumentNullException("visitor");
      }

      visitor.VisitEndFold(this);
    }
  }
}
