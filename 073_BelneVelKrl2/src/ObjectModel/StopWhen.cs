/*
 * Models a STOP WHEN PATH entry inside a spline block. It renders the entry as indentation, then
 * "STOP WHEN PATH = <path>", then an optional ONSTART, then "IF <condition>" and any trailing
 * comment. It can make a deep copy of itself. It lists its path, condition and comment as separate
 * elements, so that a column on the line can be resolved to one of them.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using Annotations;
    using Contracts;
    using Interfaces;

    class StopWhen : SplineEntry, IKrlStopWhen, IMultiElementLine
    {
        public IKrlExpression Condition { get; set; }
        public bool OnStart { get; set; }
        /// <summary>
        /// Reading this property needs Condition to be set, because the end of the line is taken as
        /// the end of the condition.
        /// </summary>
        public override int EndColumn { get { return this.Condition.EndColumn; } }
        public IKrlAddition PathExpression { get; set; }

        public override string ToKrl(IFormatterContext context)
        {
            // The text starts with the indentation from the formatter context.
            var sb = new StringBuilder(context.GetIndentation());
            sb.Append("STOP WHEN PATH = ");
            sb.Append(this.PathExpression.ToKrl(context));

            // ONSTART goes between the path expression and IF, for example "STOP WHEN PATH = 10
            // ONSTART IF $IN[1]".
            if (this.OnStart)
            {
                sb.Append(" ONSTART");
            }

            sb.Append(" IF ");
            sb.Append(this.Condition.ToKrl(context));

            this.AppendCommentIfExisting(sb);
            return sb.ToString();
        }

        public override object Clone()
        {
            // The path and the condition are cloned only when they are present, so a null value
            // stays null in the copy.
            var stopWhen = new StopWhen
            {
                Comment = this.Comment,
                Line = this.Line,
                Column = this.Column,
                ParsedToLine = this.ParsedToLine,
                EndColumn = this.EndColumn,
                PathExpression = (IKrlAddition)this.PathExpression?.Clone(),
                Condition = (IKrlExpression)this.Condition?.Clone(),
            };

            if (this.CommentElement != null)
            {
                // The comment clone is re-parented to the new entry so that it does not point back
                // to the original.
                var comment = (Comment)this.CommentElement.Clone();
                comment.Parent = stopWhen;
                stopWhen.CommentElement = comment;
            }

            return stopWhen;
        }

        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            visitor.VisitStopWhen(this);
        }

        /// <summary>
        /// The elements are yielded in the order they appear on the line. The path and the
        /// condition are yielded even when they are null, and the comment only when it exists.
        /// </summary>
        public IEnumerable<IKrlNode> GetElements()
        {
            yield return this.PathExpression;
            yield return this.Condition;

            if (this.CommentElement != null)
            {
                yield return this.CommentElement;
            }
        }
    }
}
