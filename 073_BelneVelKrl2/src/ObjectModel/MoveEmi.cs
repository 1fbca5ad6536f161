/*
 * Models the MOVE_EMI statement with four expression parts. ToKrl writes the keyword, the device
 * name, a blank and the file name, then ' FLT ' and ' EXEC ' clauses only when those parts are
 * set, and finally the comment. Clone copies the position and the comment text, then clones the
 * comment element and each expression part with the new instance passed in.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using System.Text;

    using Krl2.Annotations;
    using Krl2.Contracts;

    /// <summary>The MOVE_EMI statement: device name, file name and the optional FLT and EXEC expressions.</summary>
    internal class MoveEmi : InstructionFlow, IKrlMoveEmi
    {
        public IKrlExpression DeviceName { get; internal set; }

        public IKrlExpression Exec { get; internal set; }

        public IKrlExpression FileName { get; internal set; }

        public IKrlExpression Filter { get; internal set; }

        public override string ToKrl(IFormatterContext context)
        {
            var sb = new StringBuilder();
            sb.Append(context.GetIndentation());
            sb.Append("MOVE_EMI ");
            // A missing device name or file name appends nothing and leaves only the separating
            // blanks.
            sb.Append(DeviceName?.ToKrl());
            sb.Append(" ");
            sb.Append(FileName?.ToKrl());
            // Example: with only a filter set, the output reads 'MOVE_EMI dev file FLT f'. When
            // both clauses are set, FLT is always written before EXEC.
            if (Filter != null)
            {
                sb.Append(" FLT ");
                sb.Append(Filter.ToKrl());
            }

            if (Exec != null)
            {
                sb.Append(" EXEC ");
                sb.Append(Exec.ToKrl());
            }

            AppendCommentIfExisting(sb);
            return sb.ToString();
        }

        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            if (visitor == null)
            {
                throw new System.ArgumentNullException(nameof(visitor));
            }

            visitor.VisitMoveEmi(this);
        }

        public override object Clone()
        {
            var result = new MoveEmi { Line = Line, Column = Column, EndColumn = EndColumn, ParsedToLine = ParsedToLine, Comment = Comment };
            result.CommentElement = CloneProperty<MoveEmi, IKrlComment>(result, x => x.CommentElement);
            result.DeviceName = CloneProperty(result, x => x.DeviceName);
            result.FileName = CloneProperty(result, x => x.FileName);
            result.Filter = CloneProperty(result, x => x.Filter);
            result.Exec = CloneProperty(result, x => x.Exec);
            return result;
        }
    }
}
