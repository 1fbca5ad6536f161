/*
 * Models the UNTIL line that closes a repeat loop. It holds the loop's condition expression and a
 * link back to its Repeat statement. ToKrl writes indentation, "UNTIL " and the expression, and
 * then any comment. Clone copies the expression and comment element against the new node but
 * leaves RepeatStatement unset.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
#pragma warning disable CS1591

namespace BelneVel.Krl2.ObjectModel
{
    internal class Until : KrlElement,
                           IKrlUntil,
                           ICommentedItem,
                           IMultiElementLine,
                           IKrlLoopEvaluator
    {
        public IKrlExpression Expression { get; set; }

        public IKrlRepeat Repeat => RepeatStatement;
        internal Repeat RepeatStatement { get; set; }

        public override string ToKrl(IFormatterContext context)
        {
            // Expression is read without a null check, so it must be set before rendering.
            var text = context.GetIndentation() + "UNTIL " + Expression.ToKrl();
            return AppendCommentIfExisting(text);
        }

        public IEnumerable<IKrlNode> GetElements()
        {
            // Expression is always yielded, even when it is null.
            yield return this.Expression;
        }

        public override object Clone()
        {
            var u = new Until
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn,
                Comment = Comment,
            };

            u.Expression = CloneProperty<Until, IKrlExpression>(u, x => x.Expression);
            u.CommentElement = CloneProperty<Until, IKrlComment>(u, x => x.CommentElement);
            return u;
        }

        public string Comment { get; set; }

        public IKrlComment CommentElement { get; set; }
    }
}
