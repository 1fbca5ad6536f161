/*
 * Writes the END keyword that closes a block, or EndText in its place, and then any comment.
 */
using System.Text;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class End : KrlElement, ICommentedItem
    {
        public string Comment { get; set; }

        public string EndText { get; set; }

		public override string ToKrl(System.Version version, IndentationCounter indentationCounter) {
            // A null EndText falls back to the literal "END".
            var sb = new StringBuilder(EndText ?? "END");
			AppendCommentIfExisting(sb);
			return sb.ToString();
        }
    }
}
