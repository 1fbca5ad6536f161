/*
 * Scales a wire's line width for highlighting. When the parameter is a boxed boolean true, the
 * value is unboxed as a double and tripled, so 2.0 becomes 6.0. Any other parameter, including the
 * string "True", passes the value through, and ConvertBack returns its input unchanged.
 */
using System;
using System.Windows.Data;

namespace BelneVel.MadaConfiguration.WorkVisual
{
    public class WireHighlightingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool threeTimesLineWidthWhenHighlighted = false;
            if (parameter is bool)
            {
                threeTimesLineWidthWhenHighlighted = (bool)parameter;
            }

            if (threeTimesLineWidthWhenHighlighted)
            {
                return (double)value * 3;
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
