using System.Xml.Serialization;

namespace BelneVel.Krl
{
    /// <summary>
    ///     Represents a <see cref="Constant" /> in KRL that points to a field in an enumeration. Value must be of type
    ///     <see cref="string" />.
    /// </summary>
    public class ConstantEnum : ConstantGeneric<string>
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ConstantEnum" /> class.
        /// </summary>
        public ConstantEnum()
        {
            // Each instance gets its own empty Enumeration so that Enum is never null.
            Enum=new Enumeration();
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConstantEnum" /> class with the
        ///     specified <see cref="Value">Value</see>.
        /// </summary>
        /// <param name="value">A string to the field in the <see cref="Enumeration" />.</param>
        public ConstantEnum(string value) : base(value)
        {
            Enum=new Enumeration();
        }

        /// <summary>
        ///     Gets the <see cref="Enumeration">Enum</see>.
        /// </summary>
        /// <value>The <see cref="Enumeration" />.</value>
        [XmlIgnore]
        public Enumeration Enum { get; private set; }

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
            // Values may arrive with or without the leading '#' (the factory adds one), so it is
            // added only when missing to avoid "##". A null Value throws here.
            if (Value.StartsWith("#"))
            {
                return Value;
            }
            return $"#{Value}";
        }
    }
}
