/*
 * Represents a drift move instruction, written as the word Drift followed by any attached comment.
 */
using BelneVel.Krl2.Serialization;

namespace BelneVel.Krl2.ObjectModel
{
    internal class Drift : InstructionMove
    {
        public override string ToKrl(System.Version version, IndentationManager indentationManager)
        {
            return AppendCommentIfExisting("Drift");
        }
    }
}
