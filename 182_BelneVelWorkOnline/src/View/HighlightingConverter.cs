/*
 * Maps a bound flag to a font weight for highlighting: a boxed true gives bold, while false, null
 * or any non-bool value gives normal. Converting back is not supported.
 */
namespace BelneVel.WorkOnline.View
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    public class HighlightingConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool && (bool)value)
            {
                return FontWeights.Bold;
            }

            return FontWeights.Normal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
