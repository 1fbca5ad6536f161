/*
 * Serializes a WAIT FOR instruction as the condition expression after the keyword, followed by any
 * attached comment.
 */
namespace BelneVel.Krl
{
    public class WaitFor : Wait
    {
        public Expression Expression { get; set; }

        public override string ToKrl(System.Version version, Serialization.IndentationCounter indentationCounter)
        {
            var sb = new System.Text.StringBuilder("WAIT FOR " + Expression.ToKrl(version, indentationCounter));
            AppendCommentIfExisting(sb);
            return sb.ToString();
        }

    }
}
