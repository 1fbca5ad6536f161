/*
 * Maps a bound bool to a background brush: true gives a transparent brush, while false or any
 * non-bool value gives a solid brush parsed from a hex colour string. A new brush is parsed on
 * each such call. Converting back always returns null.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace BelneVel.UpdateManager.Filtering.View.Converters
{
    [ValueConversion(typeof(bool), typeof(Brush))]
    public class BoolToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value as bool?)
            {
                case true:
                    return Brushes.Transparent;
                case false:
                    return new BrushConverter().ConvertFrom("#FFCCCC") as SolidColorBrush;
                default:
                    return new BrushConverter().ConvertFrom("#FFCCCC") as SolidColorBrush;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
