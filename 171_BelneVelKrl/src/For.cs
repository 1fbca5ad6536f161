/*
 * Writes a KRL FOR loop in three parts: a header with the start assignment, end expression and
 * step, then the body statements, then ENDFOR on its own line.
 */
using System;
using System.Linq;
using System.Text;


namespace BelneVel.Krl
{
    public class For : InstructionFlowHoldingStatements
    {
        #region Properties (3)

        public Assignment From
        {
            get; set;
        }

        public int Step
        {
            get; set;
        }

        public ExpressionArithmetic To
        {
            get; set;
        }

        #endregion Properties

        #region Methods (1)

        // Public Methods (1) 

        public override string ToKrl(Version version, Serialization.IndentationCounter indentationCounter)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("FOR ");
            // From and To must both be set, since they are dereferenced without a check.
            sb.Append(From.ToKrl(version, indentationCounter));
            sb.Append(" TO ");
            sb.Append(To.ToKrl(version, indentationCounter));
            sb.Append(" STEP ");
            // Step is always written, even when it is 1. It is formatted with the invariant
            // culture so the text does not depend on the current locale, and AppendLine moves the
            // body to the next line.
            sb.AppendLine(Step.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sb.AppendWithNewlinesBetweenItems(Statements.Select(s => s.ToKrl(version, indentationCounter)));
            // Ends the last body line so that ENDFOR starts a line of its own.
            sb.AppendLine();
            sb.Append("ENDFOR");
            return sb.ToString();
        }

        #endregion Methods
    }
}
