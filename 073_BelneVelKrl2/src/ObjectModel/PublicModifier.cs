/*
 * Represents the PUBLIC keyword, rendering it verbatim and computing its end from its start
 * column.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal class PublicModifier : KrlElement, IKrlPublicModifier
    {
        #region Methods

        public override string ToKrl(IFormatterContext context)
        {
            return "PUBLIC";
        }

        #endregion

        #region Properties

        /// <summary>
        /// Ends six columns after it starts, the length of PUBLIC; column 10 gives 16.
        /// </summary>
        public override int EndColumn
        {
            get
            {
                return this.Column + "PUBLIC".Length;
            }
        }

        public override object Clone()
        {
            return new PublicModifier { Line = this.Line, Column = this.Column, ParsedToLine = this.ParsedToLine };
        }

        #endregion
    }
}
