/*
 * Turns a bound boolean into a border thickness: true gives 3 on every side and false gives 0.
 * ConvertBack returns its input unchanged, and Convert needs a non-null boolean.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    public class ThicknessConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ((bool)value)
            {
                return new Thickness(3);
            }

            return new Thickness(0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
