/*
 * Colours a bound dirty flag: true gives a blue brush and false a black one. ConvertBack returns
 * its input unchanged, and Convert needs a non-null boolean.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    public class DirtyToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ((bool)value)
            {
                return Brushes.Blue;
            }

            return Brushes.Black;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
