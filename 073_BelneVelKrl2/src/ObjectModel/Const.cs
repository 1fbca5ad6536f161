using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    /// A partical implementation of the <see cref="IKrlConstantModifier" /> interface.
    /// </summary>
    /// <seealso cref="KrlElement" />
    /// <seealso cref="IKrlConstantModifier" />
    internal class Const : KrlElement, IKrlConstantModifier
    {
        /// <summary>
        /// The end column is five past the start, which is the length of "CONST" without the
        /// trailing space that ToKrl emits.
        /// </summary>
        public override int EndColumn => Column + 5;

        /// <summary>
        ///     Clones the instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        /// <inheritdoc />
        public override object Clone()
        {
            // EndColumn is left out because it is always derived from Column.
            return new Const {Line = Line, Column = Column, ParsedToLine = ParsedToLine};
        }

        /// <summary>
        ///     Converts to the krl syntax.
        /// </summary>
        /// <returns>The krl syntax.</returns>
        /// <inheritdoc />
        public override string ToKrl()
        {
            // The trailing space separates the keyword from the type that follows it.
            return "CONST ";
        }

        /// <summary>
        ///     Converts to the krl syntax.
        /// </summary>
        /// <returns>The krl syntax.</returns>
        /// <inheritdoc />
        public override string ToKrl(IFormatterContext context)
        {
            // Formatting does not change this keyword, so the context is ignored.
            return ToKrl();
        }
    }
}
