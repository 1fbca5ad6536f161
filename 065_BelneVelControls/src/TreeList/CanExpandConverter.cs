/*
 * Turns a bound value into row-expander visibility. A boxed true gives Visible; false, null or any
 * non-bool gives Hidden, which still keeps the expander's layout space.
 */
namespace BelneVel.Controls.TreeList
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    public class CanExpandConverter : IValueConverter
    {
        public object Convert(object value, Type type, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object o, Type type, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
