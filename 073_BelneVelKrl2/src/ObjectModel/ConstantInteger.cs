using System;
using System.Globalization;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     A partical implementation of the <see cref="IKrlConstantInteger" /> interface.
    /// </summary>
    /// <seealso cref="ConstantNumeric{T}" />
    /// <seealso cref="IKrlConstantInteger" />
    internal class ConstantInteger : ConstantNumeric<int>, IKrlConstantInteger
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ConstantInteger" /> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public ConstantInteger(int value) : this(value, KrlNumberFormat.Decimal)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConstantInteger" /> class.
        /// </summary>
        public ConstantInteger() : this(0, KrlNumberFormat.Decimal)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConstantInteger" /> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="numberFormat">The number format.</param>
        public ConstantInteger(int value, KrlNumberFormat numberFormat) : base(value)
        {
            NumberFormat = numberFormat;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConstantInteger" /> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="numberFormat">The number format.</param>
        /// <param name="module">The module.</param>
        public ConstantInteger(int value, KrlNumberFormat numberFormat, Module module) : base(value)
        {
            NumberFormat = numberFormat;
            Module = module;
        }

        /// <summary>
        ///     Gets or sets the out of range value.
        /// </summary>
        /// <value>The out of range value.</value>
        public string OutOfRangeValue { get; internal set; }

        /// <summary>
        ///     Gets or sets the number format.
        /// </summary>
        /// <value>The number format.</value>
        internal KrlNumberFormat NumberFormat { get; set; }

        /// <summary>
        /// Overridden again so that the width uses this class's ToKrl() rather than the base check
        /// for out-of-range values.
        /// </summary>
        public override int EndColumn
        {
            get
            {
                if (EndColumnSet)
                {
                    return base.EndColumn;
                }
                return Column + ToKrl().Length;
            }
        }

        /// <summary>
        ///     Clones the instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        /// <inheritdoc />
        public override object Clone()
        {
            return new ConstantInteger(Value, NumberFormat)
            {
                Line = Line,
                Column = Column,
                EndColumn = EndColumn,
                ParsedToLine = ParsedToLine,
                OutOfRangeValue = OutOfRangeValue
            };
        }

        /// <summary>
        ///     Returns the <see cref="IKrlDataType" /> of the expression.
        /// </summary>
        /// <returns>The <see cref="IKrlDataType" />.</returns>
        /// <inheritdoc />
        public override IKrlDataType GetDataType()
        {
            return BaseDataType.Int;
        }

        /// <summary>
        ///     Converts to the krl syntax.
        /// </summary>
        /// <returns>The krl syntax.</returns>
        /// <inheritdoc />
        public override string ToKrl()
        {
            // A null context is passed on, and no formatting branch below reads it.
            return ToKrl(null);
        }

        /// <summary>
        ///     Converts to the krl syntax.
        /// </summary>
        /// <returns>The krl syntax.</returns>
        /// <inheritdoc />
        public override string ToKrl(IFormatterContext context)
        {
            // When the literal did not fit in an int, the raw source text is kept and written back
            // unchanged.
            if (OutOfRangeValue != null)
            {
                return OutOfRangeValue;
            }

            switch (NumberFormat)
            {
                case KrlNumberFormat.Hex:
                    // Negative values give eight hex digits in two's complement; for example, -1
                    // gives 'HFFFFFFFF'.
                    return string.Format("'H{0:X}'", Value);
                case KrlNumberFormat.Decimal:
                    // A parent Negation writes the minus sign itself, so the sign is removed here
                    // to avoid "--5".
                    if (Parent is Negation)
                    {
                        return string.Format(CultureInfo.InvariantCulture, "{0}", Value).TrimStart('-');
                    }
                    return string.Format(CultureInfo.InvariantCulture, "{0}", Value);
                case KrlNumberFormat.Binary:
                    // Binary digits are padded to a multiple of four; for example, 5 is written as
                    // 'B0101'.
                    return "'B" + Convert.ToString(Value, 2).PadLeft(GetTotalLength(), '0') + "'";
                default:
                    // Any other format is not supported and throws.
                    throw new InvalidOperationException();
            }
        }

        KrlNumberFormat IKrlConstantInteger.NumberFormat => NumberFormat;

        private int GetTotalLength()
        {
            var krlValue = Convert.ToString(Value, 2);
            int totalLength;
            // For example, "101" (length 3) is padded to 4, while "1111" already has the right
            // length.
            if (krlValue.Length % 4 == 0)
            {
                totalLength = krlValue.Length;
            }
            else
            {
                totalLength = (krlValue.Length / 4 + 1) * 4;
            }
            return totalLength;
        }
    }
}
