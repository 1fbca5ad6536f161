/*
 * Converter that returns true when the bound value is null, an empty string or not a string at
 * all, so bindings can react to missing text. It only converts one way.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BelneVel.Diagnostics.Converters
{
    [ValueConversion(typeof(string), typeof(bool))]
    public class NotPresentConverter : IValueConverter
    {
        public NotPresentConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (string.IsNullOrEmpty(value as string));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
