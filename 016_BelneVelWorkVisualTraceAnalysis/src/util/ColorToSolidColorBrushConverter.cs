/*
 * Turns a bound Color into a new SolidColorBrush on each call. A null value yields null, so the
 * binding gets no brush, and any other type throws NotSupportedException naming that type.
 * Converting back is not supported and throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace BelneVel.WorkVisual.Trace.Analysis.util
{
    public class ColorToSolidColorBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
                               CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            if (value is Color)
            {
                return new SolidColorBrush((Color)value);
            }

            throw new NotSupportedException("Type " + value.GetType() + " is not supported");
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                   CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
