/*
 * Models the EXIT statement. It renders as indentation, the keyword and any end-of-line comment,
 * clones with a reparented copy of its comment element, and dispatches to the visitor's VisitExit.
 */
using System;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal class Exit : InstructionFlow, IKrlExitStatement
    {
        public override string ToKrl(IFormatterContext context)
        {
            var buffer = new StringBuilder();
            buffer.Append(context.GetIndentation());
            buffer.Append("EXIT");
            AppendCommentIfExisting(buffer);
            return buffer.ToString();
        }

        public override object Clone()
        {
            var clone = new Exit
                           {
                               Line = Line,
                               Column = Column,
                               ParsedToLine = ParsedToLine,
                               EndColumn = EndColumn,
                               Comment = Comment
                           };
            // The null-conditional leaves the clone without a comment element when the original
            // has none. Otherwise, the copy is attached to the clone as its parent.
            var c = (Comment)CommentElement?.Clone();
            if (c != null)
            {
                c.Parent = clone;
                clone.CommentElement = c;
            }
            return clone;
        }

        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            // A null visitor fails with ArgumentNullException before any dispatch.
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }

            visitor.VisitExit(this);
        }
    }
}
