using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace LanviTix.Programming.Ui.Converters
{
    /// <summary>
    /// This <see cref="IValueConverter"/> is implemented to support the conversion of bit representations of the format 'B10011001' to
    /// interfaces which can only hold numeric values.
    /// </summary>
    /// <seealso cref="IValueConverter" />
    public class BitStringToIntConverter : IValueConverter
    {
        /// <inheritdoc cref="IValueConverter.Convert(object,Type,object,CultureInfo)" />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Trim as implementation for leading 'B' in sample code
            string strValue = System.Convert.ToString(value, CultureInfo.InvariantCulture)?.Trim('\\', '/', 'B', 'b', '\'');

            // Null, blank, non-binary or over-long text yields 0 instead of throwing. After trimming, "B1011"
            // becomes "1011".
            if (string.IsNullOrWhiteSpace(strValue) || strValue.Any(c => c != '0' && c != '1') || strValue.TrimStart('0').Length > 32)
                return 0;

            // Parses as base 2, so "1011" gives 11.
            return System.Convert.ToInt32(strValue, 2);
        }

        /// <inheritdoc cref="IValueConverter.ConvertBack(object,Type,object,CultureInfo)" />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));

            // The parameter is used as a prefix, so 5 with "B" gives "B101". The digits are not
            // padded to a fixed width.
            if (parameter is string str)
                return str + System.Convert.ToString((int)value, 2);

            return System.Convert.ToString((int)value, 2);
        }
    }
}
