using BelneVel.KrcFileLib.Code.KRLDOM;

namespace BelneVel.VWCodeGenerator
{
    /// <summary>
    /// The shorter constructors the generator calls: a hidden fold with a text (and attributes),
    /// without fold parameter.
    /// </summary>
    public partial class KrlVwHiddenStatement
    {
        public KrlVwHiddenStatement(string text)
            : this(text, FoldAttributes.Hidden, string.Empty)
        {
        }

        public KrlVwHiddenStatement(string text, FoldAttributes attributes)
            : this(text, attributes, string.Empty)
        {
        }
    }
}
