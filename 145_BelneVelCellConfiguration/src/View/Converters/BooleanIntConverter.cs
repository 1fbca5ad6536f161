/*
 * Turns a boolean into one of two integers given in the converter parameter as a space-separated
 * pair, with the true value first. Binding back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BelneVel.CellConfiguration.View.Converters
{
    public class BooleanIntConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var val = System.Convert.ToBoolean(value);
            // With parameter "12 6", true gives 12 and false gives 6. Any other number of
            // space-separated parts throws, and a part that is not numeric fails in ToInt32.
            var param = System.Convert.ToString(parameter).Split(' ');

            if (param.Length != 2)
            {
                throw new ArgumentException("True and false values must be specified as parameter! (e.g. '12 6')");
            }

            return System.Convert.ToInt32(val ? param[0] : param[1]);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
