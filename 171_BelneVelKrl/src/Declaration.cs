using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl
{
    /// <summary>
    ///     A abstract class that defines a <see cref="Declaration" />.
    /// </summary>
    public abstract class Declaration : KrlElement, ICommentedItem
    {
        /// <summary>
        ///     Gets the KRL code comment.
        /// </summary>
        /// <value>The KRL code comment.</value>
        public string Comment { get; set; }

        /// <summary>
        ///     Returns the <see cref="KrlElement" /> identified by the given indices of the file.
        /// </summary>
        /// <param name="line">the line number of the element</param>
        /// <param name="column">the column number of the element</param>
        /// <returns>a <see cref="KrlElement" /> at the given line number and column number.</returns>
        public virtual KrlElement GetElement(int line, int column)
        {
            // Only the column is compared; line is not used, so the result does not depend on
            // which line is asked for.
            if (column < ParsedFromColumn)
            {
                // position is before start of declaration
                return null;
            }
            return this;
        }
    }
}
