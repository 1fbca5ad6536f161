using System;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
  /// <summary>
  ///   Represents a single line feed (LF) being used to declare a linebreak. It has no meaning, it is used for formatting
  ///   purpose
  /// </summary>
  internal class DeclarationEmptyLine : Declaration, IKrlEmptyLine
  {
    /// <inheritdoc />
    public override object Clone()
    {
      // Line, column and comment data are copied, but the clone has no parent until the caller
      // sets one.
      var result = new DeclarationEmptyLine { Line = Line, Column = Column, ParsedToLine = ParsedToLine, EndColumn = EndColumn };
      if (CommentElement != null)
      {
        var clone = (Comment)CommentElement.Clone();
        // The cloned comment element is re-parented so it points at the new line and not at the
        // source.
        clone.Parent = result;
        result.CommentElement = clone;
      }
      result.Comment = Comment;
      return result;
    }

    /// <inheritdoc />
    public override string ToKrl(IFormatterContext context)
    {
      // A blank line writes nothing, and a commented one writes only the semicolon and its text,
      // so the line keeps its comment on round trip.
      if (Comment != null)
      {
        return string.Format(";{0}", Comment);
      }

      return string.Empty;
    }

    /// <summary>
    ///   Makes one visit on the visitor, calling the visitor method for the type of this <see cref="IKrlDeclaration" />
    /// </summary>
    /// <param name="visitor">The visitor. Must not be <see langword="null" /></param>
    /// <exception cref="ArgumentNullException">The given visitor is null</exception>
    public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
    {
      if (visitor == null)
      {
        throw new ArgumentNullException("visitor");
      }

      visitor.VisitEmptyLine(this);
    }
  }
}
