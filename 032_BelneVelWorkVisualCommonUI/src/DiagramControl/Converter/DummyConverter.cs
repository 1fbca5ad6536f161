/*
 * Passes bound values through unchanged in both directions, so a binding that needs a converter
 * gets the source value and writes back the target value as is.
 */
using System;
using System.Windows.Data;

namespace BelneVel.WorkVisualCommonUI.DiagramControl.Converter
{
    public class DummyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
