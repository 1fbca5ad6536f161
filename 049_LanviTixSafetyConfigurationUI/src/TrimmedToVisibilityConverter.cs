/*
 * Turns a bound FrameworkElement into a visibility value by passing its ActualWidth to the shared
 * trimmed-to-visibility converter; converting back throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using TelveVo.UX.Shared;

namespace LanviTix.SafetyConfiguration.UI
{
    public class TrimmedToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var itemsControl = value as FrameworkElement;
            // A null value or a non-FrameworkElement gives a null width; the element itself, not
            // the binding parameter, goes to the shared converter as its parameter.
            return ConverterFactory.IsTrimmedToVisibility.Convert(itemsControl?.ActualWidth, targetType, value, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
