/*
 * Shows a bound file path unchanged, or the prompt "Choose a file" when the value is null, empty
 * or not a string; converting back passes the value through as is.
 */
namespace BelneVel.Editors
{
    using System.Windows.Data;
    using System.Globalization;
    using System;

    public class FileNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var filePath = value as string;
            return string.IsNullOrEmpty(filePath) ? "Choose a file" : filePath;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
