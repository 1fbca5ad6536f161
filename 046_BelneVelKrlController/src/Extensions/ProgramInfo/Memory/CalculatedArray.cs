using System;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlController.Extensions.ProgramInfo.Memory
{
    /// <summary>
    /// An array were values are calculate on demand.
    /// </summary>
    internal class CalculatedArray : CalculatedArrayBase
    {
        /// <summary>
        /// Receives the 1-based KRL index.
        /// </summary>
        private readonly Func<int, object> calculateValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="CalculatedArray"/> class.
        /// </summary>
        /// <param name="originalValue">The original value.</param>
        /// <param name="calculateValue">The function which is used to calculate the array element values.</param>
        /// <exception cref="System.ArgumentNullException">
        /// originalValue is null.
        /// or
        /// calculateValue is null.
        /// </exception>
        public CalculatedArray(IArray originalValue, Func<int, object> calculateValue) : base(originalValue)
        {
            this.calculateValue =
                calculateValue ?? throw new ArgumentNullException("calculateValue");
        }

        /// <summary>
        /// Calculates the array item value.
        /// </summary>
        /// <param name="krlIndex">Index of the krl.</param>
        /// <returns>
        /// The value of the array item at <paramref name="krlIndex" />.
        /// </returns>
        protected override object GetArrayItemValue(int krlIndex)
        {
            // Called on every read of an element. No value is cached between reads.
            return calculateValue.Invoke(krlIndex);
        }
    }
}
