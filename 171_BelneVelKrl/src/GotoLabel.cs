/*
 * Writes a jump target as its Id followed by a colon, with any trailing comment after it.
 */
using System;

namespace BelneVel.Krl
{
    public class GotoLabel : InstructionFlow
    {
        public string Id { get; set; }

        public override string ToKrl(Version version, Serialization.IndentationCounter indentationCounter)
        {
            return AppendCommentIfExisting(this.Id + ":");
        }
    }
}
