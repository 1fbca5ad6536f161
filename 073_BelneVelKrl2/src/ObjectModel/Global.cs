/*
 * Represents the GLOBAL modifier keyword as a childless element whose text is fixed and whose end
 * column is derived from its start column.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using Krl2.Contracts;
    using Krl2.Interfaces;

    /// <summary>The global.</summary>
    internal class Global : KrlElement, IKrlGlobalModifier
    {
        public override object Clone()
        {
            return new Global { Line = Line, Column = Column, EndColumn = EndColumn, ParsedToLine = ParsedToLine };
        }

        public override string ToKrl()
        {
            // The trailing space separates the keyword from the declaration that follows.
            return "GLOBAL ";
        }

        /// <summary>
        /// GLOBAL is six characters long, so a keyword starting at column 5 ends at column 11.
        /// </summary>
        public override int EndColumn => Column + 6;

        public override string ToKrl(IFormatterContext context)
        {
            return ToKrl();
        }
    }
}
