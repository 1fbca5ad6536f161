/*
 * Inverts a bool-to-Visibility binding: true gives FalseValue (Collapsed by default), and false
 * gives TrueValue (Visible by default).
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace LanviTix.FieldBus.UI.IoMapping.View.Converter
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    internal class BoolToVisibilityRevertConverter : IValueConverter
    {
        public BoolToVisibilityRevertConverter()
        {
            // set defaults
            TrueValue = Visibility.Visible;
            FalseValue = Visibility.Collapsed;
        }

        public Visibility FalseValue { get; set; }

        public Visibility TrueValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Parsing ToString accepts boxed bools and also strings such as "True" or "false", in
            // any case.
            if (value != null && bool.TryParse(value.ToString(), out var result))
            {
                return result ? FalseValue : TrueValue;
            }

            // Null or unparsable input such as 1 or "yes" gives FalseValue.
            return FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
