using System;

namespace BelneVel.Common.Technology
{
    using System.Globalization;

    /// <summary>
    /// Contains methods that allow the testing of bit-properties that are coded as enumeration flags.
    /// </summary>
    /// <remarks>
    /// Two alternatives for bit-flag enumerations exist. The first possibility is that each enumeration value represents
    /// a single bit. By using a bit-wise AND, it can be tested whether certain flags exist.
    /// The other possibility is that each enumeration value represents not only a single bit but an entire set of bits.
    /// In that case, the test for correctness does need to be performed by an equality test.
    /// </remarks>
    public static class BitTestHelper
    {
        /// <summary>
        /// Determines whether the specified bits are set, using a bit-wise AND.
        /// </summary>
        /// <param name="given">The given to compare against.</param>
        /// <param name="enumValuesToCheckFor">The enum values to check for.</param>
        /// <returns>True if the specified bits are set; false otherwise.</returns>
        public static bool Contains(int given, int enumValuesToCheckFor)
        {
            // This is true when any requested bit is set, not only when all of them are. For
            // example Contains(0b0110, 0b0011) is true. A check value of 0 always gives false.
            return (given & enumValuesToCheckFor) != 0;
        }

        /// <summary>
        /// Determines whether the specified bits are set, using a bit-wise AND.
        /// </summary>
        /// <param name="given">The given to compare against.</param>
        /// <param name="valuesToCheckFor">The enum values to check for.</param>
        /// <returns>True if the specified bits are set; false otherwise.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// @given
        /// </exception>
        public static bool Contains(Enum given, Enum valuesToCheckFor)
        {
            // Only given is checked for null here. valuesToCheckFor is cast without a check.
            if (given == null)
            {
                throw new ArgumentNullException("given");
            }

            // Both enums are reduced to int. An enum whose underlying value does not fit into an
            // int throws OverflowException.
            return Contains(((IConvertible)given).ToInt32(CultureInfo.InvariantCulture), ((IConvertible)valuesToCheckFor).ToInt32(CultureInfo.InvariantCulture));
        }
    }
}
