using System.Xml.Serialization;

namespace BelneVel.Krl
{
    /// <summary>
    ///     Represents a string <see cref="Constant" /> in KRL. The value must be of type <see cref="string" />.
    /// </summary>
    public class ConstantString : ConstantGeneric<string>
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ConstantString" /> class.
        /// </summary>
        public ConstantString(string value) : base(value)
        {
        }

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
            // check for empty string
            if (!string.IsNullOrEmpty(Value))
            {
                // regular string constant
                return $"\"{Value}\"";
            }
            // empty string constant
            return "\" \"";
        }
    }
}
