/*
 * One-way WPF binding converter that shows a CalculatedTimeSpan as its detailed text by calling
 * FormatDetails with true; a null value becomes an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LanviTix.Programming.Editor.Ui;
using LanviTix.ProgrammingCore.Debugging;
using LanviTix.ProgrammingCore.Debugging.Timers;

namespace LanviTix.Programming.Editor.Ui.TreeExtensions
{
    public class CalculatedTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
                throw new NotSupportedException($"Converting to {targetType} is not supported.");

            if (value == null)
                return string.Empty;

            // A non-null value of any other type fails this cast with InvalidCastException.
            return ((CalculatedTimeSpan)value).FormatDetails(true);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Always throws, so bindings that use this converter must be one-way.
            throw new NotSupportedException("Back conversion not supported.");
        }
    }
}
