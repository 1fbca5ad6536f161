/*
 * Holds a KRL integer and renders it in decimal, hex or binary notation as chosen by Style; when
 * OutOfRangeValue is set, that raw text is returned instead, and binary output is padded to whole
 * four-digit groups.
 */
using System;
using System.Globalization;

namespace BelneVel.Krl
{
    public class ConstantInteger : ConstantNumeric<int>
    {
        public ConstantInteger(int value)
            : this(value, OutputStyle.Decimal)
        {
        }

        /// <summary>
        /// The implicit base call goes to the parameterless ConstantNumeric constructor, which
        /// marks the instance as out of range; Value stays 0.
        /// </summary>
        public ConstantInteger()
        {
            Style = OutputStyle.Decimal;
        }

        public ConstantInteger(int value, OutputStyle style)
            : base(value)
        {
            Style = style;
        }

        public ConstantInteger(int value, OutputStyle style, Module module)
            : base(value)
        {
            Style = style;
            Module = module;
        }

        public OutputStyle Style { get; set; }
        /// <summary>
        /// Can only be set inside this assembly; when it is non-null, ToKrl emits it verbatim and
        /// ignores Value and Style.
        /// </summary>
        public string OutOfRangeValue { get; internal set; }

        #region Overrides of ConstantGeneric<int>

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
            if (OutOfRangeValue != null)
            {
                return OutOfRangeValue;
            }

            switch (Style)
            {
                case OutputStyle.Hex:
                    // Negative values appear in two's complement: 255 gives 'HFF', and -1 gives
                    // 'HFFFFFFFF'.
                    return string.Format("'H{0:X}'", Value);

                case OutputStyle.Decimal:
                    return string.Format(CultureInfo.InvariantCulture, "{0}", Value);

                case OutputStyle.Binary:
                    // The binary digits are left-padded with zeros to a multiple of four, e.g. 5
                    // is "101" and becomes 'B0101'.
                    return string.Format("'B{0}'", Convert.ToString(Value, 2).PadLeft(GetTotalLength(), '0'));

                default:
                    // Any Style other than Hex, Decimal or Binary throws.
                    throw new InvalidOperationException();
            }
        }

        #endregion

        private int GetTotalLength()
        {
            var binaryString = Convert.ToString(Value, 2);

            int totalLength;
            // The count is rounded up to the next multiple of four: 3 digits give (0+1)*4 = 4, and
            // 9 give (2+1)*4 = 12. A negative value has 32 digits and stays at 32.
            if (binaryString.Length%4 == 0)
            {
                totalLength = binaryString.Length;
            }
            else
            {
                totalLength = (binaryString.Length/4 + 1)*4;
            }
            return totalLength;
        }
    }
}
