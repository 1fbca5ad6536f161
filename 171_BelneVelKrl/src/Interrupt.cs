/*
 * Models an interrupt declaration made of a priority, a trigger condition and a call, with an
 * optional GLOBAL prefix. Set fills all three parts, reusing existing objects and creating any
 * that are missing. ToKrl writes the declaration only when all three are present; otherwise only
 * the comment is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BelneVel.Krl
{
    public class Interrupt : InstructionFlow
    {
        public Call Call { get; set; }

        public Expression Condition { get; set; }

        public bool Global { get; set; }

        public ExpressionArithmetic Priority { get; set; }

        /// <summary>
        /// Set(true, 3, ...) renders as "GLOBAL INTERRUPT DECL 3 WHEN &lt;condition&gt; DO
        /// &lt;call&gt;".
        /// </summary>
        public void Set(bool global, int priority, string condition1, OperatorsEqual operatorsEqual, string condition2, string callId, List<object> callParameters)
        {
            Global = global;
            // An existing Priority object is changed in place rather than replaced, so anything
            // else holding it sees the new value.
            if (Priority == null)
            {
                Priority = new ExpressionArithmetic();
            }
            Priority.SetConstant(priority);
            if (Condition == null)
            {
                Condition = new Expression();
            }
            Condition.Set(condition1, operatorsEqual, condition2);
            // The call is created with its parameters the first time and updated in place after
            // that.
            if (Call == null)
            {
                Call = new Call(callId, callParameters);
            }
            else
            {
                Call.Set(callId, callParameters);
            }
        }

        public override string ToKrl(Version version, Serialization.IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();
            // If any part is missing, the declaration is skipped and the output is only the
            // comment, or an empty string.
            if (Priority != null && Call != null && Condition != null)
            {
                // The GLOBAL keyword is written only when the Global flag is set.
                if (Global)
                {
                    sb.Append("GLOBAL ");
                }
                sb.Append("INTERRUPT DECL ");
                sb.Append(Priority.ToKrl(version, indentationCounter));
                sb.Append(" WHEN ");
                sb.Append(Condition.ToKrl(version, indentationCounter));
                sb.Append(" DO ");
                sb.Append(Call.ToKrl(version, indentationCounter));
            }
            // The comment is appended even when the declaration was skipped, which gives ";text"
            // on its own.
            AppendCommentIfExisting(sb);
            return sb.ToString();
        }
    }
}
