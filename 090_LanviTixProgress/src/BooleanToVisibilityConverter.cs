/*
 * Maps a bool to one of two Visibility values for WPF bindings and back; by default true shows the
 * element and false hides it while keeping its layout space (Hidden, not Collapsed).
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LanviTix.Progress
{
    internal sealed class BooleanToVisibilityConverter : IValueConverter
    {
        public BooleanToVisibilityConverter()
            : this(Visibility.Visible, Visibility.Hidden)
        {
        }

        public BooleanToVisibilityConverter(Visibility trueValue, Visibility falseValue)
        {
            TrueValue  = trueValue;
            FalseValue = falseValue;
        }

        public Visibility FalseValue { get; set; }

        public Visibility TrueValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any input that is not a bool, including null, yields FalseValue.
            return value is bool b && b ? TrueValue : FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a Visibility equal to TrueValue maps back to true; anything else, including
            // null, gives false.
            return value is Visibility v && v.Equals(TrueValue);
        }
    }
}
