/*
 * Validates cycle time text typed into a WPF binding, checking in turn for emptiness, number
 * format, a range of 0.01 to 1000 and at most two decimal places.
 */
using System.Globalization;
using System.Windows.Controls;
using LanviTix.BrakeTest.Properties;

namespace LanviTix.BrakeTest.ValidationRules
{
    public class CycleTimeValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var cycleTimeStringValue = System.Convert.ToString(value);

            if (string.IsNullOrEmpty(cycleTimeStringValue))
            {
                return new ValidationResult(false, Resources.ValueCanNotBeEmpty);
            }

            // A trailing separator such as "5." is rejected even if it parses.
            // NumberStyles.Currency also accepts currency symbols and thousands separators of the
            // given culture.
            if (!decimal.TryParse(cycleTimeStringValue, NumberStyles.Currency, cultureInfo, out decimal cycleTimeValue) || cycleTimeStringValue.EndsWith(cultureInfo.NumberFormat.NumberDecimalSeparator))
            {
                return new ValidationResult(false, Resources.InvalidNumberFormat);
            }

            if (cycleTimeValue < 0.01m)
            {
                return new ValidationResult(false, Resources.MinValueHint);
            }

            if (cycleTimeValue > 1000.0m)
            {
                return new ValidationResult(false, Resources.MaxValueHint);
            }

            // Counts the decimal's stored scale, not its value, so "1.500" has three places and is
            // rejected even though it equals 1.5.
            if (HasMoreThanSpecifiedDecimals(cycleTimeValue, 2))
            {
                return new ValidationResult(false, Resources.MaxDecimalPlacesHint);
            }

            return ValidationResult.ValidResult;
        }
        
        private static int GetDecimalPlaces(decimal value)
        {
            // The scale of a decimal sits in bits 16 to 23 of its fourth integer; for example,
            // 12.34m has scale 2.
            return (decimal.GetBits(value)[3] & 0x00FF0000) >> 16;
        }

        private static bool HasMoreThanSpecifiedDecimals(decimal value, int decimalPlacesCount)
        {
            return GetDecimalPlaces(value) > decimalPlacesCount;
        }
    }
}
