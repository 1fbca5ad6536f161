/*
 * Represents the UNTIL line that closes a REPEAT loop, serializing its condition and any comment.
 * Repeat links back to the loop and can only be set within the assembly.
 */
namespace BelneVel.Krl
{
    using System;

    public class Until : InstructionFlow
    {
        public Expression Expression
        {
            get;
            set;
        }

        public Repeat Repeat
        {
            get; internal set;
        }

        public override string ToKrl(Version version,
                                     Serialization.IndentationCounter indentationCounter)
        {
            return AppendCommentIfExisting(@"UNTIL " + Expression.ToKrl(version, indentationCounter));
        }
    }
}
