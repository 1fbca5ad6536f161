/*
 * Writes the ENDSPLINE keyword that closes a spline block, followed by its comment.
 */
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class EndSpline : KrlElement, ICommentedItem
    {
        public string Comment { get; set; }

	    public override string ToKrl(System.Version version, IndentationCounter indentationCounter) {
            // A null Comment adds nothing, and otherwise it follows a semicolon, e.g.
            // "ENDSPLINE;done".
            return "ENDSPLINE" + (Comment == null ? string.Empty : ";" + Comment);
        }
    }
}
