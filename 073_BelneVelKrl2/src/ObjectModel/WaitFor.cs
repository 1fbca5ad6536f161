/*
 * Represents a WAIT FOR statement that holds a condition expression. It renders itself as text,
 * dispatches to visitors and clones itself.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
    internal class WaitFor: Wait, IKrlWaitFor, IMultiElementLine
    {
        public IKrlExpression Expression { get; internal set; }
        /// <summary>
        /// The expression is written with its parameterless ToKrl, so no formatter context reaches
        /// it. Expression must be set.
        /// </summary>
        public override string ToKrl(IFormatterContext context)
        {
            var retval = new StringBuilder();
            retval.Append(context.GetIndentation());
            retval.Append("WAIT FOR ");
            retval.Append(Expression.ToKrl());
            AppendCommentIfExisting(retval);
            return retval.ToString();
        }

        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            if (visitor == null)
                throw new System.ArgumentNullException("visitor");
            visitor.VisitWaitFor(this);
        }

        /// <summary>
        /// Positions and comment text are copied. The comment element and the expression are cloned
        /// through CloneProperty, with the new node as first argument.
        /// </summary>
        public override object Clone()
        {
            var retval = new WaitFor
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn,
                Comment = Comment
            };
            retval.CommentElement = CloneProperty(retval, x => x.CommentElement);
            retval.Expression = CloneProperty(retval, x => x.Expression);
            return retval;
        }

        /// <summary>
        /// Yields the expression, then the comment element when present.
        /// </summary>
        public IEnumerable<IKrlNode> GetElements()
        {
            yield return Expression;
            if (CommentElement != null)
                yield return CommentElement;
        }
    }


}
