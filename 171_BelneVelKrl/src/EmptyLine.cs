using BelneVel.Krl.Serialization;

namespace BelneVel.Krl 
{
    /// <summary>
    /// Represents an empty line in a instruction part.
    /// </summary>
    public class EmptyLine : Statement
    {
	    public override string ToKrl(System.Version version, IndentationCounter indentationCounter) {
            // A null Comment gives an empty line. An empty comment still writes ";".
            if (this.Comment != null) {
                return string.Format(";{0}", this.Comment);
            } else {
                return string.Empty;
            }
        }
    }
}
