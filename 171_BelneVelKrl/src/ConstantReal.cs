using System;
using System.Globalization;
using System.Xml.Serialization;

namespace BelneVel.Krl
{
    /// <summary>
    /// Real constant that always writes a decimal point and can keep an exponent it was given.
    /// </summary>
    public class ConstantReal : ConstantNumeric<double>
    {
        public ConstantReal(double value)
            : base(value)
        {
        }

        /// <summary>
        ///     Gets or sets the exponent. This is used to preserve the original value.
        /// </summary>
        /// <value>The exponent.</value>
        public int? Exponent { get; set; }

        #region Overrides of ConstantGeneric<double>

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
            // Invariant culture gives '.' as the decimal separator; large or tiny values come out
            // as, for example, "1E+20".
            var result = Value.ToString(CultureInfo.InvariantCulture);

            // has decimal point
            var indexOfExp = result.IndexOf("E", StringComparison.InvariantCulture);
            if (result.Contains(".") == false)
            {
                // Inserts ".0" before any exponent: "3" becomes "3.0" and "1E+20" becomes
                // "1.0E+20".
                result = result.Insert((indexOfExp < 0) ? result.Length : indexOfExp, ".0");
            }

            // has exponent
            if (Exponent.HasValue && indexOfExp < 0)
            {
                // Positive exponents get an explicit '+', for example "E+3"; zero and negative
                // ones do not, for example "E0" and "E-2".
                if (Exponent > 0)
                {
                    result += "E+" + Exponent;
                }
                else
                {
                    result += "E" + Exponent;
                }
            }

            return result;
        }

        #endregion
    }
}
