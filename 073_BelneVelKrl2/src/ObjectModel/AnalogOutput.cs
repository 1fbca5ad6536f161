/*
 * Renders and clones an ANOUT statement, which adds optional DELAY, MINIMUM and MAXIMUM clauses to
 * the shared analog state. Element walks and visitors see the same parts in the same order as the
 * rendered text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
    internal class AnalogOutput : AnalogBase, IKrlAnalogOutput, IMultiElementLine
    {
        public IKrlAddition Delay { get; set; }

        public IKrlAddition Maximum { get; internal set; }

        public IKrlAddition Minimum { get; internal set; }

        #region Overrides of KrlElement
        public override string ToKrl(IFormatterContext context)
        {
            StringBuilder result;
            // OFF returns early with just the identifier, so any delay, minimum or maximum set on
            // the object is not written.
            if (Switch == IoMode.Off)
            {
                result = new StringBuilder(context.GetIndentation() + "ANOUT OFF " + Identifier.Name);
                AppendCommentIfExisting(result);
                return result.ToString();
            }

            result = new StringBuilder(context.GetIndentation() + "ANOUT ON " + Identifier.Name + " = " +
                                       Expression.ToKrl(context));

            // Optional clauses follow in a fixed order, each only when set. With Delay d and
            // Maximum m the text is ANOUT ON name = expr DELAY = d MAXIMUM = m, followed by any
            // comment.
            if (Delay != null)
            {
                result.Append(" DELAY = " + Delay.ToKrl(context));
            }

            if (Minimum != null)
            {
                result.Append(" MINIMUM = " + Minimum.ToKrl(context));
            }

            if (Maximum != null)
            {
                result.Append(" MAXIMUM = " + Maximum.ToKrl(context));
            }

            AppendCommentIfExisting(result);
            return result.ToString();
        }

        /// <summary>
        /// Children come in the same order as the rendered text, skipping any that are unset.
        /// </summary>
        public IEnumerable<IKrlNode> GetElements()
        {
            yield return Identifier;

            if (Expression != null) yield return Expression;
            if (Delay != null) yield return Delay;
            if (Minimum != null) yield return Minimum;
            if (Maximum != null) yield return Maximum;
        }

        public override void AcceptVisitor(IStatementVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }

            visitor.VisitAnalogOutput(this);
        }

        /// <summary>
        /// Copies the mode and comment text directly, and clones the identifier, every expression
        /// and the comment element through CloneProperty.
        /// </summary>
        public override object Clone()
        {
            AnalogOutput clone = new AnalogOutput
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn,

                Comment = Comment,
                Switch = Switch
            };
            clone.IdReference = this.CloneProperty(clone, x => x.IdReference);
            clone.Delay = this.CloneProperty(clone, x => x.Delay);
            clone.Minimum = this.CloneProperty(clone, x => x.Minimum);
            clone.Maximum = this.CloneProperty(clone, x => x.Maximum);
            clone.Expression = this.CloneProperty(clone, x => x.Expression);
            clone.CommentElement = this.CloneProperty(clone, x => x.CommentElement);
            
            return clone;
        }
        #endregion
    }
}
