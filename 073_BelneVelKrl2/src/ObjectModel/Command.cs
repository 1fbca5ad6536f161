using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     A paritical implementation of the <see cref="IKrlCommand"/> interface.
    /// </summary>
    /// <seealso cref="Statement" />
    /// <seealso cref="IKrlCommand" />
    internal class Command : Statement, IKrlCommand
    {
        /// <summary>
        ///     Gets or sets the <see cref="IKrlStatement" />.
        /// </summary>
        /// <value>The <see cref="IKrlStatement" />.</value>
        public IKrlStatement Statement { get; internal set; }

        /// <summary>
        ///     Determines whether the <see cref="IKrlStatement" /> is a <see cref="IKrlWaitFor" /> statement.
        /// </summary>
        /// <returns><c>true</c> if the <see cref="IKrlStatement" /> is a <see cref="IKrlWaitFor" /> statement.</returns>
        /// <inheritdoc />
        public bool IsWaitFor()
        {
            // This is true only when Statement is non-null and implements IKrlWaitFor.
            return Statement is IKrlWaitFor;
        }

        /// <summary>
        ///     Determines whether the <see cref="IKrlStatement" /> is an <see cref="IKrlAssignment" /> .
        /// </summary>
        /// <returns><c>true</c> if the <see cref="IKrlStatement" /> is an <see cref="IKrlAssignment" />.</returns>
        /// <inheritdoc />
        public bool IsAssignment()
        {
            return Statement is IKrlAssignment;
        }

        /// <summary>
        ///     Returns the <see cref="IKrlStatement" /> as an <see cref="IKrlAssignment" />.
        /// </summary>
        /// <param name="assignment">The <see cref="IKrlAssignment" />.</param>
        /// <returns><c>true</c> if the <see cref="IKrlStatement" /> is an <see cref="IKrlAssignment" />.</returns>
        /// <inheritdoc />
        public bool TryGetAssignment(out IKrlAssignment assignment)
        {
            // If Statement is null or of another kind, this returns false and the out value is
            // null.
            assignment = Statement as IKrlAssignment;

            return assignment != null;
        }

        /// <summary>
        ///     Returns the <see cref="IKrlStatement" /> as an <see cref="IKrlWaitFor" />.
        /// </summary>
        /// <param name="waitFor">The <see cref="IKrlWaitFor" />.</param>
        /// <returns><c>true</c> if the <see cref="IKrlStatement" /> is an <see cref="IKrlWaitFor" />.</returns>
        /// <inheritdoc />
        public bool TryGetWaitFor(out IKrlWaitFor waitFor)
        {
            waitFor = Statement as IKrlWaitFor;

            return waitFor != null;
        }

        /// <summary>
        ///     Converts to the krl syntax.
        /// </summary>
        /// <returns>The krl syntax.</returns>
        /// <inheritdoc />
        public override string ToKrl(IFormatterContext context)
        {
            // A command writes no text of its own and uses the wrapped statement's output in full,
            // so Statement must be set.
            return Statement.ToKrl(context);
        }

        /// <summary>
        ///     Clones the instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        /// <inheritdoc />
        public override object Clone()
        {
            // Only Statement is copied; position and comment are not carried over to the clone.
            var clone = new Command();

            clone.Statement = CloneProperty(clone, x => x.Statement);

            return clone;
        }


        /// <summary>
        ///     Accepts a visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        /// <inheritdoc />
        public override void AcceptVisitor(IStatementVisitor visitor)
        {
            // The visitor sees the wrapped statement and never sees the Command itself.
            Statement.AcceptVisitor(visitor);
        }
    }
}
