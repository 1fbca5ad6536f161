/*
 * Shows an element only when it is bound to a non-empty string. Any string of one or more
 * characters gives Visible. Null, "" and non-string values give Collapsed. Both results are fixed
 * by the constructor because the properties have no setters.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace LanviTix.FieldBus.UI.IoMapping.View.Converter
{
    internal class StringToVisibilityConverter : IValueConverter
    {
        public StringToVisibilityConverter()
        {
            TrueValue = Visibility.Visible;
            FalseValue = Visibility.Collapsed;
        }

        public Visibility FalseValue { get; }

        public Visibility TrueValue { get; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Whitespace such as " " counts as non-empty and yields Visible.
            if (value is string str && !string.IsNullOrEmpty(str))
            {
                return TrueValue;
            }

            return FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
