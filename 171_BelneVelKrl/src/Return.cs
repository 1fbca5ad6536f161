/*
 * Renders RETURN alone when there is no Expression, otherwise RETURN followed by the rendered
 * expression and any comment.
 */
using System;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class Return : InstructionFlow
    {
        public Expression Expression { get; set; }

        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            return Expression == null ? "RETURN" : AppendCommentIfExisting("RETURN " + Expression.ToKrl(version, indentationCounter));
        }
    }
}
