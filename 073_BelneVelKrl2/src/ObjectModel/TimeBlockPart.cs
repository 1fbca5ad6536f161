/*
 * Models the TIME_BLOCK PART statement: formatting writes 'TIME_BLOCK PART = ', the expression and
 * any trailing comment, and visiting dispatches to VisitTimeBlockPart.
 */
using System;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
  internal class TimeBlockPart : TimeBlockBase, IKrlTimeBlockPart
  {
    public override String ToKrl(IFormatterContext context)
    {
      var sb = new StringBuilder();

      sb.Append(context.GetIndentation());
      // Expression is dereferenced with no null check, so it has to be set before ToKrl; the Equal
      // element is not used here.
      sb.Append("TIME_BLOCK PART = " + this.Expression.ToKrl(context));

      this.AppendCommentIfExisting(sb);

      return sb.ToString();
    }

    public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
    {
      if (visitor == null)
      {
        throw new ArgumentNullException("visitor");
      }

      visitor.VisitTimeBlockPart(this);
    }

    public override Object Clone()
    {
      var clone = new TimeBlockPart
                  {
                    Line = this.Line,
                    Column = this.Column,
                    ParsedToLine = this.ParsedToLine,
                    EndColumn = this.EndColumn,
                    Comment = this.Comment
                  };
      
      // The clone gets copies of Expression and CommentElement only, so its GetElements yields no
      // equal sign.
      clone.Expression     = this.CloneProperty(clone, x => x.Expression);
      clone.CommentElement = this.CloneProperty(clone, x => x.CommentElement);

      return clone;
    }
  }
}
