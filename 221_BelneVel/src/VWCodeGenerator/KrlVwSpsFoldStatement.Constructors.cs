namespace BelneVel.VWCodeGenerator
{
    /// <summary>
    /// The empty PLC fold that stands in a motion without PLC statements: a text only, no module,
    /// command, variant or parameters.
    /// </summary>
    public partial class KrlVwSpsFoldStatement
    {
        public KrlVwSpsFoldStatement(string text)
            : this(text, null, null, false, new string[0])
        {
        }
    }
}
