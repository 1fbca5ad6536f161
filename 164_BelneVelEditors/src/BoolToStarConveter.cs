/*
 * Turns a boxed true into an asterisk and anything else, including null or a non-bool value, into
 * an empty string; converting back throws.
 */
namespace BelneVel.Editors
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class BoolToStarConveter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? "*" : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
