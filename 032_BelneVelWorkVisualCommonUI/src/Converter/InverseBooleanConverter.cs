using System;
using System.Windows.Data;

namespace BelneVel.WorkVisualCommonUI.Converter
{
    /// <summary>
    /// Inverts a boolean value.
    /// </summary>
    public class InverseBooleanConverter : IValueConverter
    {
        /// <summary>
        /// Returns the inverted boolean value.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Both directions cast to bool, so null or a non-bool value throws
            // InvalidCastException or NullReferenceException rather than passing through.
            return !(bool)value;
        }

        /// <summary>
        /// Returns the inverted boolean value.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
