/*
 * Turns the length of a value's text into a text box width of 9 pixels per character.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace LanviTix.BrakeTest.Converters
{
    public class TextLengthToTextBoxWidthConverter : IValueConverter
    {
        private const int CharacterPixelLength = 9;
        private const int EmptyTextBoxLength = 30;
        private const int DecimalValuesLength = 25;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var cycleTimeCurrent = System.Convert.ToString(value);

            // Uses the current thread culture's decimal separator, not the converter's culture
            // argument; "12.5" with a "." separator gives 4 × 9 = 36.
            if (cycleTimeCurrent.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
            {
                return cycleTimeCurrent.Length * CharacterPixelLength;
            }

            // Text without a separator gets 25 extra pixels, so "12" gives 43; null or empty text
            // gives 30.
            return !string.IsNullOrEmpty(cycleTimeCurrent)
                ? cycleTimeCurrent.Length * CharacterPixelLength + DecimalValuesLength
                : EmptyTextBoxLength;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
