/*
 * Maps a bound boolean to an opacity: true gives 1, fully opaque, and false dims to 0.6.
 * ConvertBack returns its input unchanged, and Convert needs a non-null boolean.
 */
using System;
using System.Windows.Data;

namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    public class OpacityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ((bool)value)
            {
                return 1;
            }

            return 0.6;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
