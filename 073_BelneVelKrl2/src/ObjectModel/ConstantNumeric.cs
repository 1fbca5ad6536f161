using System;
using System.Globalization;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     A partical base implementation of a <see cref="ConstantGeneric{T}" /> for numeric value.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <seealso cref="ConstantGeneric{T}" />
    /// <inheritdoc />
    internal abstract class ConstantNumeric<T> : ConstantGeneric<T> where T : IConvertible
    {
        private readonly bool outOfRange;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConstantNumeric{T}" /> class.
        /// </summary>
        protected ConstantNumeric()
        {
            // The parameterless constructor marks the value as out of range, and the base ToKrl()
            // then throws unless a subclass overrides it.
            outOfRange = true;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConstantNumeric{T}" /> class.
        /// </summary>
        /// <param name="value">The value.</param>
        protected ConstantNumeric(T value) : base(value)
        {
        }

        /// <summary>
        ///     Returns the double value.
        /// </summary>
        /// <returns>The double value.</returns>
        public double GetDouble()
        {
            // The invariant culture keeps the conversion independent of the machine's culture
            // settings.
            return Value.ToDouble(CultureInfo.InvariantCulture);
        }

        /// <summary>
        ///     Converts to the krl syntax.
        /// </summary>
        /// <returns>The krl syntax.</returns>
        /// <inheritdoc />
        public override string ToKrl()
        {
            if (outOfRange)
            {
                // Instances from the parameterless constructor cannot be written through this
                // overload.
                throw new InvalidOperationException("IdReference is out of range");
            }

            return base.ToKrl();
        }
    }
}
