/*
 * Writes an interrupt control statement: the upper-cased name of StatementType follows
 * "INTERRUPT", then the optional number. Enable with Number 5 gives "INTERRUPT ENABLE 5"; without
 * a number it gives "INTERRUPT ENABLE".
 */
using System;
using System.Linq;
using System.Text;

namespace BelneVel.Krl
{
    public class InterruptStatement : InstructionFlow
    {
        /// <summary>
        /// Member names are emitted directly as keywords, so renaming a member changes the
        /// generated text.
        /// </summary>
        public enum InterruptStatementType
        {
            On,
            Off,
            Enable,
            Disable
        };

        public ExpressionArithmetic Number { get; set; }

        public InterruptStatementType StatementType { get; set; }

        public override string ToKrl(Version version, Serialization.IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();
            sb.Append("INTERRUPT ");
            if (Number != null)
            {
                sb.AppendFormat("{0} {1}", StatementType.ToString().ToUpper(), Number.ToKrl(version, indentationCounter));
            }
            else
            {
                sb.Append(StatementType.ToString().ToUpper());
            }
            AppendCommentIfExisting(sb);
            return sb.ToString();
        }
    }
}
