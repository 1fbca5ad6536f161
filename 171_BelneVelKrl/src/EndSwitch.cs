/*
 * Writes the ENDSWITCH keyword that closes a SWITCH block.
 */
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class EndSwitch : KrlElement, ICommentedItem
    {
        public string Comment { get; set; }

	    /// <summary>
	    /// The output is only the keyword, and the stored Comment is left out.
	    /// </summary>
	    public override string ToKrl(System.Version version, IndentationCounter indentationCounter) {
            return "ENDSWITCH";
        }
    }
}
