/*
 * Maps a bound bool to one of two settable Visibility values. TrueValue defaults to Visible, the
 * enum's zero value, and FalseValue defaults to Collapsed. ConvertBack always returns null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Data;

namespace BelneVel.UpdateManager.Filtering.View.Converters
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class BoolToVisibilityConverter : IValueConverter
    {
        [ExcludeFromCodeCoverage]
        public Visibility TrueValue { get; set; }
        [ExcludeFromCodeCoverage]
        public Visibility FalseValue { get; set; } = Visibility.Collapsed;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value as bool?)
            {
                case true:
                    return TrueValue;
                case false:
                    return FalseValue;
                default:
                    // Null or non-bool input returns UnsetValue, which makes the WPF binding use
                    // its fallback value instead of a converted one.
                    return DependencyProperty.UnsetValue;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
