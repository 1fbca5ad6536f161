/*
 * Formats a byte count as bytes, KB or MB using 1024-based units. It falls back to the fixed "0
 * byte" text when the value is null, empty or not a number, and converting back leaves the source
 * untouched.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BelneVel.Controls.Converters
{
    [ValueConversion(typeof(long), typeof(string))]
    public class FileSizeConverter : IValueConverter
    {
        private const string DefaultValue = "0 byte";

        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The converted value</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            if (value == null)
                return DefaultValue;

            var fileLength = value.ToString();
            if (string.IsNullOrEmpty(fileLength))
                return DefaultValue;

            decimal number;
            // Parsing the ToString text accepts any numeric source type; TryParse and the N
            // formats use the current thread culture, not the culture argument.
            if (!decimal.TryParse(fileLength, out number))
                return DefaultValue;

            var kiloBytes = number/1024;
            var mega = kiloBytes/1024;



            // The comparison is strictly greater-than, so exactly 1048576 bytes gives mega 1 and
            // shows as "1,024.0 KB", and exactly 1024 bytes shows as "1,024 bytes".
            if (mega > 1)
                return $"{mega:N2} MB";

            if (kiloBytes > 1)
                return $"{kiloBytes:N1} KB";

            return $"{number:N0} bytes";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
           return Binding.DoNothing;
        }
    }
}
