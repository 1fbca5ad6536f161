/*
 * Lengthens a bound double by 16, so 100 becomes 116. The value must be a boxed double, and
 * ConvertBack returns its input unchanged.
 */
namespace BelneVel.WorkOnline.View
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class LineLengthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (double)value + 16;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
