using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     A partical implementation of the <see cref="IKrlConstantChar" /> interface.
    /// </summary>
    /// <seealso cref="ConstantGeneric{T}" />
    /// <seealso cref="IKrlConstantChar" />
    internal class ConstantChar : ConstantGeneric<char>, IKrlConstantChar
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ConstantChar" /> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public ConstantChar(char value) : this(value, KrlCharacterFormat.Char)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConstantChar" /> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public ConstantChar(int value) : this((char)value, KrlCharacterFormat.Decimal)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConstantChar" /> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public ConstantChar(char value, KrlCharacterFormat characterFormat) : base(value)
        {
            // The format decides how ToKrl writes the character; the int constructor selects
            // Decimal, so 65 is written as "65".
            Format = characterFormat;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConstantChar" /> class.
        /// </summary>
        public ConstantChar()
        {
        }

        /// <summary>
        ///     Gets or sets the format.
        /// </summary>
        /// <value>
        ///     The format.
        /// </value>
        public KrlCharacterFormat Format { get; set; }

        public override int EndColumn
        {
            get
            {
                // A quoted character such as "A" takes three columns, the character and its two
                // quotes.
                if (Format == KrlCharacterFormat.Char)
                {
                    return Column + 3;
                }
                return base.EndColumn;
            }
        }

        /// <summary>
        ///     Clones the instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        /// <inheritdoc />
        public override object Clone()
        {
            return new ConstantChar(Value, Format)
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn
            };
        }

        /// <summary>
        ///     Returns the <see cref="IKrlDataType" /> of the expression.
        /// </summary>
        /// <returns>The <see cref="IKrlDataType" />.</returns>
        /// <inheritdoc />
        public override IKrlDataType GetDataType()
        {
            return BaseDataType.Char;
        }

        /// <summary>
        ///     Converts to the krl syntax.
        /// </summary>
        /// <returns>The krl syntax.</returns>
        /// <inheritdoc />
        public override string ToKrl(IFormatterContext context)
        {
            // The flags are tested in the order Binary, Hex, Decimal, so when several are set,
            // Binary wins over Hex.
            if (Format.HasFlag(KrlCharacterFormat.Binary))
            {
                if (Format.HasFlag(KrlCharacterFormat.Char))
                {
                    // Binary output is padded to 8 digits; for example, 'A' (65) gives
                    // 'B01000001', and with the Char flag the result is also wrapped in double
                    // quotes.
                    return "\"'B" + Convert.ToString(Value, 2).PadLeft(8, '0') + "'\"";
                }
                return "'B" + Convert.ToString(Value, 2).PadLeft(8, '0') + "'";
            }
            if (Format.HasFlag(KrlCharacterFormat.Hex))
            {
                if (Format.HasFlag(KrlCharacterFormat.Char))
                {
                    // Hex output is upper case and not padded; for example, 10 gives 'HA'.
                    return string.Format("\"'H{0:X}'\"", (int)Value);
                }
                return string.Format("'H{0:X}'", (int)Value);
            }
            if (Format.HasFlag(KrlCharacterFormat.Decimal))
            {
                return string.Format("{0}", (int)Value);
            }
            // When no numeric flag is set, the character is written in double quotes, for example
            // "A".
            return string.Format("\"{0}\"", Value);
        }
    }
}
