/*
 * Models the TIME_BLOCK END statement: it writes its expression after a literal 'TIME_BLOCK END =
 * ', dispatches to VisitTimeBlockEnd and clones itself.
 */
using System;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
  internal class TimeBlockEnd : TimeBlockBase, IKrlTimeBlockEnd
  {
    public override String ToKrl(IFormatterContext context)
    {
     var sb = new StringBuilder();

      sb.Append(context.GetIndentation());

      // The equal sign is written as text rather than taken from Equal, and Expression must be set
      // before formatting.
      sb.Append("TIME_BLOCK END = " + this.Expression.ToKrl(context));

      this.AppendCommentIfExisting(sb);
      return sb.ToString();
    }

    public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
    {
      if (visitor == null)
      {
        throw new ArgumentNullException("visitor");
      }

      visitor.VisitTimeBlockEnd(this);
    }

    public override object Clone()
    {
      var clone = new TimeBlockEnd
                  {
                    Line = this.Line,
                    Column = this.Column,
                    ParsedToLine = this.ParsedToLine,
                    EndColumn = this.EndColumn,
                    Comment = this.Comment
                  };

      // Only Expression and CommentElement are copied into the clone; its Equal stays null.
      clone.Expression     = this.CloneProperty(clone, x => x.Expression);
      clone.CommentElement = this.CloneProperty(clone, x => x.CommentElement);

      return clone;
    }
  }
}
