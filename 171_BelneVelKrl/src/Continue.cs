using System.Text;

namespace BelneVel.Krl
{
    /// <summary>
    /// CONTINUE statement; unlike ConstVel and Copen, it is indented.
    /// </summary>
    public class Continue : InstructionFlow
    {
        /// <summary>
        ///     Returns the KRL representation of this <see cref="KrlElement" />.
        ///     Furthermore the <paramref name="indentationCounter" /> is incremented.
        /// </summary>
        /// <param name="version"></param>
        /// <param name="indentationCounter">
        ///     A reference to the <see cref="IndentationCounter" />. This is required to ensure a proper
        ///     indentation in parallel blocks.
        /// </param>
        /// <returns></returns>
        public override string ToKrl(System.Version version, Serialization.IndentationCounter indentationCounter)
        {
            var result = new StringBuilder();


            // The indentation comes first so that CONTINUE lines up inside nested and parallel
            // blocks.
            result.Append(indentationCounter.GetIndentation());
            result.Append("CONTINUE");


            AppendCommentIfExisting(result);

            return result.ToString();
        }
    }
}
