/*
 * Binding converter that negates a bool in both directions.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace LanviTix.Utils.Ui.Converter
{
    [ValueConversion(typeof(bool), typeof(bool))]
    public class BooleanInversionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and non-bool values throw instead of returning a fallback, so a binding to a
            // nullable or unset source fails in conversion.
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            bool isValueTrue;
            if (value is bool)
            {
                isValueTrue = (bool)value;
            }
            else
            {
                throw new ArgumentException("value must be bool.");
            }

            return !isValueTrue;
        }

        /// <summary>
        /// Negation is its own inverse, so the back direction reuses Convert; true becomes false
        /// either way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value, targetType, parameter, culture);
        }
    }
}
