/*
 * Renders and clones an ANIN statement, and exposes its identifier and expression to visitors and
 * element walks.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
    internal class AnalogInput : AnalogBase, IKrlAnalogInput, IMultiElementLine
    {
        #region Overrides of KrlElement
        public override string ToKrl(IFormatterContext context)
        {
            StringBuilder result;
            // The OFF form names only the identifier, so Expression may be null there. The ON
            // form, such as ANIN ON name = expr, calls Expression.ToKrl and needs Expression set.
            if (Switch == IoMode.Off)
            {
                result = new StringBuilder(context.GetIndentation() + "ANIN OFF " + Identifier.Name);
            }
            else
            {
                result = new StringBuilder(context.GetIndentation() + "ANIN ON " + Identifier.Name + " = " + Expression.ToKrl(context));
            }

            AppendCommentIfExisting(result);
            return result.ToString();
        }

        /// <summary>
        /// Value fields are copied directly, while the identifier, expression and comment element
        /// are cloned through CloneProperty so the clone owns its own children.
        /// </summary>
        public override object Clone()
        {
            AnalogInput clone = new AnalogInput
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn,

                Comment = Comment,
                Switch = Switch
            };
            clone.IdReference = this.CloneProperty(clone, x => x.IdReference);
            clone.Expression = this.CloneProperty(clone, x => x.Expression);
            clone.CommentElement = this.CloneProperty(clone, x => x.CommentElement);
            return clone;
        }

        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }

            visitor.VisitAnalogInput(this);
        }

        /// <summary>
        /// The identifier is always yielded, the expression only when set, since the OFF form has
        /// none.
        /// </summary>
        public IEnumerable<IKrlNode> GetElements()
        {
            yield return Identifier;

            if (Expression != null)
                yield return Expression;
        }
        #endregion
    }
}
