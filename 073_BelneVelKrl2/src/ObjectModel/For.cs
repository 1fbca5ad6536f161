/*
 * Models a FOR loop. It holds a start assignment, an end expression, an integer step (defaulting
 * to 1), the body statements and a linked EndFor. ToKrl writes the header, then the body one
 * indent level deeper, then the EndFor text. Clone deep-copies the parts and points the cloned
 * EndFor back at the new loop. The start and end lines come from the loop itself and from its
 * EndFor.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using Contracts;
    using Interfaces;

    internal class For : InstructionFlowHoldingStatements, IKrlFor, ISpanLines
    {
        public override void AcceptVisitor(IStatementVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }
            visitor.VisitForLoop(this);
        }

        public override object Clone()
        {
            var clone = new For
            {
                Line = this.Line,
                Column = this.Column,
                ParsedToLine = this.ParsedToLine,
                Comment = this.Comment,
            };
            // From, To and EndFor must all be set, because each is cloned without a null check.
            clone.From = (IKrlAssignment)this.From.Clone();
            clone.To = (IKrlAddition)this.To.Clone();
            clone.Step = this.Step;
            var clonedEndFor = (EndFor)this.EndFor.Clone();
            // The cloned EndFor is linked back to the new loop, so the clone never refers to the
            // original loop.
            clonedEndFor.For = clone;
            clone.EndFor = clonedEndFor;
            if (this.CommentElement != null)
            {
                var comment = (Comment)this.CommentElement.Clone();
                comment.Parent = clone;
                clone.CommentElement = comment;
            }

            // Each body statement is cloned and attached through Add, in its original order.
            foreach (var statement in this.Statements)
            {
                var statementClone = (IKrlStatement)statement.Clone();
                clone.Add(statementClone);
            }
            return clone;
        }

        public IKrlAssignment From { get; set; }

        public IKrlAddition To { get; set; }

        public IKrlEndFor EndFor { get; internal set; }

        /// <summary>
        /// Computed rather than stored, so the clone needs no copy. With a comment, the line ends
        /// where the comment ends. Otherwise the end is To.EndColumn + 6 + the step's digit count;
        /// for example, To ending at 20 with Step 1 gives 27, and Step -2 gives 28.
        /// </summary>
        public override int EndColumn
        {
            get
            {
                if (CommentElement != null)
                {
                    return this.CommentElement.EndColumn;
                }
                return this.To.EndColumn + " STEP ".Length + this.Step.ToString().Length;
            }
        }

        public override string ToKrl(IFormatterContext context)
        {
            var builder = new StringBuilder();
            builder.Append(context.GetIndentation() + "FOR ");
            builder.Append(this.From.ToKrl());
            builder.Append(" TO ");
            builder.Append(this.To.ToKrl());
            builder.Append(" STEP ");
            // The invariant culture keeps the number's format independent of locale settings.
            builder.Append(this.Step.ToString(CultureInfo.InvariantCulture));
            this.AppendCommentIfExisting(builder);
            builder.AppendLine();
            // Raising the indent around the body and lowering it before EndFor keeps each
            // statement one level deeper while EndFor aligns with FOR.
            context.IncreaseIndent();
            foreach(var statement in this.Statements)
            {
                // Every body line ends with a newline, so the EndFor text starts on its own line
                // and the result has no trailing newline.
                builder.AppendLine(statement.ToKrl(context));
            }
            context.DecreaseIndent();
            builder.Append(this.EndFor.ToKrl(context));
            return builder.ToString();
        }

        /// <summary>
        /// Only the header expressions are yielded. The body statements and Step are not part of
        /// this element list.
        /// </summary>
        public IEnumerable<IKrlNode> GetElements()
        {
            yield return From;
            yield return To;
        }

        public IKrlNode EndElement => this.EndFor;
        /// <summary>
        /// EndFor must be linked, or reading EndLine throws.
        /// </summary>
        public int EndLine => this.EndFor.Line;

        public IKrlNode StartElement => this;
        public int StartLine => this.Line;
        public int Step { get; set; } = 1;
    }
}
