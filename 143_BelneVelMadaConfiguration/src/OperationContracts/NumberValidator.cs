/*
 * Checks how many decimal places a decimal value carries, trailing zeros included.
 */
using JetBrains.Annotations;

namespace BelneVel.MadaConfiguration.OperationContracts
{
    public static class NumberValidator
    {
        public static bool HasMoreThanSpecifiedDecimals(decimal value, int decimalPlacesCount)
        {
            return (GetDecimalPlaces(value) > decimalPlacesCount);
        }

        private static int GetDecimalPlaces(decimal value)
        {
            // Bits 16–23 of the flags word hold the scale: 1.250m gives 3.
            return ((decimal.GetBits(value)[3] & 0x00FF0000) >> 16);
        }
    }
}
