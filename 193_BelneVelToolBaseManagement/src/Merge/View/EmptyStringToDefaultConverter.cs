/*
 * WPF value converter that shows a fallback text in place of blank strings, passing every other
 * value through unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BelneVel.ToolBaseManagement.Merge.View
{
    public class EmptyStringToDefaultConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null is not a string, so it passes through; empty or whitespace-only strings give
            // Default.
            if (value is string && string.IsNullOrWhiteSpace((string)value))
            {
                return Default;
            }

            return value;
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding back is not supported.
            throw new NotSupportedException();
        }

        public string Default { get; set; }
    }
}
