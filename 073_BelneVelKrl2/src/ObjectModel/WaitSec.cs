/*
 * Represents a WAIT SEC statement whose duration is an addition expression, rendered as WAIT SEC
 * followed by that expression.
 */
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal class WaitSec : Wait, IKrlWaitSecStatement
    {
       
        public override string ToKrl(IFormatterContext context)
        {
            // Seconds must be set. Unlike WaitFor, it is rendered with the formatter context.
            var retval = new StringBuilder(context.GetIndentation() + "WAIT SEC " + Seconds.ToKrl(context));
            AppendCommentIfExisting(retval);
            return retval.ToString();
        }

        /// <summary>
        /// Explicit interface implementation that forwards to the public Seconds property.
        /// </summary>
        IKrlAddition IKrlWaitSecStatement.Seconds
        {
            get { return Seconds; }
        }

        /// <summary>
        /// Seconds is cloned before the comment element, both through CloneProperty with the clone
        /// as first argument. Plain positions and the comment text are copied directly.
        /// </summary>
        public override object Clone()
        {
            var retval = new WaitSec
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn,
                Comment = Comment
            };
            retval.Seconds = CloneProperty(retval, x => x.Seconds);
            retval.CommentElement = CloneProperty(retval, x => x.CommentElement);

            return retval;
        }

        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            if (visitor == null)
                throw new System.ArgumentNullException("visitor");
            visitor.VisitWaitSec(this);
        }

        public IKrlAddition Seconds { get; set; }
    }
}
