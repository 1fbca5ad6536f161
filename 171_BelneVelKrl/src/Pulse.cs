/*
 * Writes a PULSE instruction as PULSE(id[index], expression, value) on one indented line, followed
 * by any comment. The index and its brackets are left out when Index is null, while Expression and
 * Value are rendered without a null check.
 */
using System;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class Pulse : InstructionTech
    {
        public string Id { get; set; }
        public ExpressionArithmetic Index { get; set; }

        public Expression Expression { get; set; }
        public ExpressionArithmetic Value { get; set; }

        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var sb = new System.Text.StringBuilder();
            sb.Append(indentationCounter.GetIndentation());
            sb.Append("PULSE(");
            sb.Append(Id);
            // For example, Id "OUT" with an Index that renders as 3 gives PULSE(OUT[3], ...).
            if (Index != null)
                sb.Append("[").Append(Index.ToKrl(version, indentationCounter)).Append("]");
            sb.Append(", ");
            sb.Append(Expression.ToKrl(version, indentationCounter));
            sb.Append(", ");
            sb.Append(Value.ToKrl(version, indentationCounter));
            sb.Append(")");
            AppendCommentIfExisting(sb);
            return sb.ToString();
        }
    }
}
