using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    /// <summary>
    /// Represents a drift within a path execution.
    /// </summary>
    internal class Drift : InstructionMove {

	    public override string ToKrl(System.Version version, IndentationCounter indentationCounter) {
			// Writes only the text "Drift" and any comment, never movement parameters.
			return AppendCommentIfExisting("Drift");
        }
    }
}
