/*
 * Renders the RESUME flow instruction as one line: the counter's current indentation, the keyword,
 * then any attached comment.
 */
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class Resume : InstructionFlow
    {
        public override string ToKrl(System.Version version, IndentationCounter indentationCounter)
        {
            var sb = new System.Text.StringBuilder();
            sb.Append(indentationCounter.GetIndentation());
            sb.Append("RESUME");
            AppendCommentIfExisting(sb);
            return sb.ToString();
        }
    }
}
