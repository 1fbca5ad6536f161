/*
 * Models the operand-less HALT statement. It renders as indentation, the keyword and any trailing
 * comment, dispatches to the visitor's VisitHalt, and clones by copying its position fields and
 * comment.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using System.Text;

    using Krl2.Annotations;
    using Krl2.Contracts;
    using Krl2.Interfaces;

    /// <summary>The halt.</summary>
    internal class Halt : InstructionFlow, IKrlHalt
    {
        public override string ToKrl(IFormatterContext context)
        {
            var sb = new StringBuilder();
            sb.Append(context.GetIndentation());
            sb.Append("HALT");

            AppendCommentIfExisting(sb);

            return sb.ToString();
        }

        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            // A null visitor throws before any dispatch.
            if (visitor == null)
            {
                throw new System.ArgumentNullException(nameof(visitor));
            }

            visitor.VisitHalt(this);
        }

        public override object Clone()
        {
            var result = new Halt { Line = Line, Column = Column, EndColumn = EndColumn, ParsedToLine = ParsedToLine, Comment = Comment };
            // The comment element is cloned through the shared CloneProperty helper, which is
            // given the new Halt as the owner of the copy.
            result.CommentElement = CloneProperty<Halt, IKrlComment>(result, x => x.CommentElement);
            return result;
        }
    }
}
