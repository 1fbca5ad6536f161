/*
 * Writes the ENDLOOP keyword, and this element has no comment of its own.
 */
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class EndLoop : KrlElement
    {
	    public override string ToKrl(System.Version version, IndentationCounter indentationCounter) {
            return "ENDLOOP";
        }
    }
}
