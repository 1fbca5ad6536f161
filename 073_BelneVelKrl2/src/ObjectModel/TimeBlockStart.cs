/*
 * Models the TIME_BLOCK START statement, which carries no value, so it derives from SplineEntry
 * directly instead of TimeBlockBase.
 */
using System;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
  internal class TimeBlockStart : SplineEntry, IKrlTimeBlockStart
  {
    public override String ToKrl(IFormatterContext context)
    {
      var sb = new StringBuilder();

      sb.Append(context.GetIndentation());

      // The output is only the keyword and any trailing comment, for example 'TIME_BLOCK START' at
      // the current indentation.
      sb.Append("TIME_BLOCK START");

      this.AppendCommentIfExisting(sb);

      return sb.ToString();
    }

    public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
    {
      if (visitor == null)
      {
        throw new ArgumentNullException("visitor");
      }

      visitor.VisitTimeBlockStart(this);
    }

    public override Object Clone()
    {
      // Position and comment text are copied here; CommentElement is cloned separately afterwards.
      var clone = new TimeBlockStart()
                 {
                   Line = this.Line,
                   Column = this.Column,
                   ParsedToLine = this.ParsedToLine,
                   EndColumn = this.EndColumn,
                   Comment = this.Comment,
                 };

      clone.CommentElement = this.CloneProperty(clone, x => x.CommentElement);

      return clone;
    }
  }
}
