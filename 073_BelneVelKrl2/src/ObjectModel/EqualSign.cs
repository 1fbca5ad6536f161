using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     Represents an equal sign directly following an identifer
    ///     in a declaration.
    /// </summary>
    /// <remarks>
    ///     Used in Declarations and StructDeclarations
    /// </remarks>
    internal class EqualSign : KrlElement, IKrlEqualSign
    {
        /// <summary>
        /// Always writes a bare "=" with no spaces; the enclosing declaration supplies any spacing.
        /// </summary>
        public override string ToKrl(IFormatterContext context)
        {
            return "=";
        }

        public override object Clone()
        {
            // Holds no text of its own, so copying positions is enough.
            return new EqualSign() { Line = Line, Column = Column, ParsedToLine = ParsedToLine, EndColumn = EndColumn };
        }
    }
}
