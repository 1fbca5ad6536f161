/*
 * Converts a bool binding value into one of two configurable Visibility values and back, for WPF
 * bindings. Invert swaps which of the two values true and false select in Convert.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
namespace BelneVel.WorkOnline
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// By default true shows the element and false collapses it, so it takes no layout space.
        /// </summary>
        public BoolToVisibilityConverter()
        {
            TrueValue = Visibility.Visible;
            FalseValue = Visibility.Collapsed;
        }

        public Visibility FalseValue { get; set; }

        public bool Invert { get; set; }

        public Visibility TrueValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is bool))
            {
                throw new ArgumentException("Value must be a bool");
            }

            // Example: with Invert set and value true, FalseValue is returned, which is Collapsed
            // by default.
            return Invert ? ((bool)value ? FalseValue : TrueValue) : ((bool)value ? TrueValue : FalseValue);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var visibility = (Visibility)value;
            // TrueValue is tested first, so if both properties hold the same Visibility, true is
            // returned. Any other Visibility throws.
            if (visibility == TrueValue)
            {
                return true;
            }

            if (visibility == FalseValue)
            {
                return false;
            }

            throw new ArgumentException("Incorrect value");
        }
    }
}
