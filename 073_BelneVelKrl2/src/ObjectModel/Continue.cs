/*
 * Represents the CONTINUE statement, which has no operands: ToKrl writes the current indentation,
 * the keyword and any trailing comment. Clone copies position and comment text and gives the copy
 * its own CommentElement whose Parent is the copy. AcceptVisitor passes the node to the visitor's
 * Continue handler after rejecting a null visitor.
 */
using System;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal class Continue : InstructionFlow, IKrlContinue
    {
        public override string ToKrl(IFormatterContext context)
        {
            var builder = new StringBuilder();
            builder.Append(context.GetIndentation());
            builder.Append("CONTINUE");
            AppendCommentIfExisting(builder);
            return builder.ToString();
        }

        public override object Clone()
        {
            var clone = new Continue { Line = Line, Column = Column, ParsedToLine = ParsedToLine, EndColumn = EndColumn, Comment = Comment };
            Comment comment = (Comment)CommentElement?.Clone();
            if (comment != null)
            {
                clone.CommentElement = comment;
                comment.Parent = clone;
            }
            return clone;
        }

        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException(nameof(visitor));
            visitor.VisitContinue(this);
        }
    }
}
