using System;
using System.Globalization;

namespace BelneVel.Krl
{
    /// <summary>
    /// Represents a <see cref="Constant" /> in KRL that contains a generic <see cref="Constant.Value" /> that represents a number.
    /// </summary>
    public abstract class ConstantNumeric<T> : ConstantGeneric<T> where T : IConvertible
    {
        /// <summary>
        ///     Indicates whether this <see cref="ConstantNumeric{T}" /> is out of range.
        /// </summary>
        private readonly bool outOfRange;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConstantNumeric{T}" /> class.
        /// </summary>
        protected ConstantNumeric()
        {
            // correct value will not be possible with T, except any custom input given for deserialization that bypasses value constraints.
            outOfRange = true;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConstantNumeric{T}" /> class with the specified
        ///     <paramref name="value" />.
        /// </summary>
        /// <param name="value">The value.</param>
        protected ConstantNumeric(T value) : base(value)
        {
        }

        /// <summary>
        ///     Gets the value as a <see cref="double"/>.
        /// </summary>
        /// <returns></returns>
        public double GetDouble()
        {
            // The invariant culture keeps the conversion independent of locale.
            return Value.ToDouble(CultureInfo.InvariantCulture);
        }

        /// <summary>
        ///     Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns></returns>
        public override string ToKrl()
        {
            // Only instances made with the parameterless constructor are flagged; this check
            // guards only the parameterless ToKrl overload.
            if (outOfRange)
            {
                throw new InvalidOperationException("Value is out of range");
            }

            return base.ToKrl();
        }
    }
}
