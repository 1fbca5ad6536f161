/*
 * Represents the single-character ! that stands in a motion statement in place of a point; it
 * renders as ! and clones its position.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal class NoPointOperator : KrlElement, IKrlNoPointOperator
    {
        #region Methods and Operators

        public override string ToKrl(IFormatterContext context)
        {
            return "!";
        }


        /// <summary>
        /// The token is one character wide, so it ends one column after it starts.
        /// </summary>
        public override int EndColumn
        {
            get
            {
                return this.Column + 1;
            }
        }

        public override object Clone()
        {
            return new NoPointOperator { Line = this.Line, Column = this.Column, ParsedToLine = this.ParsedToLine, EndColumn = this.EndColumn };
        }
        #endregion
    }
}
