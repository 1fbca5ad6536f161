using System;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     A paritical implementation of the <see cref="IKrlConfirm" /> interface.
    /// </summary>
    /// <seealso cref="InstructionFlow" />
    /// <seealso cref="IKrlConfirm" />
    /// <seealso cref="ICommentedItem" />
    internal class Confirm : InstructionFlow, IKrlConfirm
    {
        /// <summary>
        ///     Gets or sets the expression.
        /// </summary>
        /// <value>The expression.</value>
        public IKrlAddition Expression { get; set; }

        /// <summary>
        ///     Clones the instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        /// <inheritdoc />
        public override object Clone()
        {
            var clone = new Confirm
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn,
                Comment = Comment
            };
            // The expression is cloned with the new Confirm as its owner.
            clone.Expression = CloneProperty(clone, x => x.Expression);
            clone.CommentElement = CloneProperty(clone, x => x.CommentElement);
            return clone;
        }

        /// <summary>
        ///     Converts to the krl syntax.
        /// </summary>
        /// <returns>The krl syntax.</returns>
        /// <inheritdoc />
        public override string ToKrl(IFormatterContext context)
        {
            // Expression must be set, because it is written directly after the keyword and a null
            // value throws.
            return AppendCommentIfExisting(context.GetIndentation() + "CONFIRM " + Expression.ToKrl());
        }

        /// <summary>
        ///     Accepts a visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        /// <inheritdoc />
        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            // The visitor is checked before dispatch, so a null visitor fails here with a clear
            // exception.
            if (visitor == null) throw new ArgumentNullException(nameof(visitor));

            visitor.VisitConfirm(this);
        }
    }
}
