using System;

namespace BelneVel.Krl
{
    /// <summary>
    ///     Represents a character <see cref="Constant" /> in KRL. Value must be of type <see cref="char" />.
    /// </summary>
    public class ConstantCharacter : ConstantGeneric<char>
    {
        /// <summary>
        /// OutputStyle is a flag set; Binary, Hex and Char are tested independently in ToKrl.
        /// </summary>
        public ConstantCharacter(char value, CharacterOutputStyle outputStyle) : base(value)
        {
            OutputStyle = outputStyle;
        }

        /// <summary>
        ///     Gets or sets the <see cref="CharacterOutputStyle" />.
        /// </summary>
        /// <value></value>
        public CharacterOutputStyle OutputStyle { get; set; }

        #region Overrides of Constant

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
            // The character is used by its numeric code, so 'A' becomes 65.
            int result = Value;
            // Binary takes precedence over Hex when both flags are set.
            if ((OutputStyle & CharacterOutputStyle.Binary) != 0)
            {
                // convert to a binary string representation
                if ((OutputStyle & CharacterOutputStyle.Char) != 0)
                {
                    // With Char also set, the literal is wrapped in double quotes. Binary is
                    // padded to at least 8 digits, so 'A' gives 'B01000001'.
                    return "\"" + "'B" + Convert.ToString(result, 2).PadLeft(8, '0') + "'" + "\"";
                }
                return "'B" + Convert.ToString(result, 2).PadLeft(8, '0') + "'";
            }

            if ((OutputStyle & CharacterOutputStyle.Hex) != 0)
            {
                // convert to a hexaconstant string representation
                if ((OutputStyle & CharacterOutputStyle.Char) != 0)
                {
                    // Hex is not padded: 'A' becomes 'H41'. Codes of 256 and more give more than
                    // two digits.
                    return string.Format("\"'H{0:X}'\"", result);
                }
                return string.Format("'H{0:X}'", result);
            }
            // Without Binary or Hex, the character is written as a one-character string literal.
            return string.Format("\"{0}\"", Value);
        }

        #endregion
    }
}
