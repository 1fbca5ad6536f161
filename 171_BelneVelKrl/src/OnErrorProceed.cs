/*
 * Renders the ON_ERROR_PROCEED flow instruction as one line: the counter's current indentation,
 * the keyword, then any attached comment.
 */
using System;
using System.Text;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class OnErrorProceed : InstructionFlow
    {
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var builder = new StringBuilder();
            builder.Append(indentationCounter.GetIndentation());
            builder.Append("ON_ERROR_PROCEED");
            AppendCommentIfExisting(builder);

            return builder.ToString();
        }
    }
}
