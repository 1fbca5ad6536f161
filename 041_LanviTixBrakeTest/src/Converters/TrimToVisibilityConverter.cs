/*
 * Delegates to the shared IsTrimmedToVisibility converter, passing the element's ActualWidth as
 * the value and the element itself as the parameter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using TelveVo.UX.Shared;

namespace LanviTix.BrakeTest.Converters
{
    public class TrimToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that isn't a FrameworkElement passes a null width; the binding's own
            // parameter is ignored.
            return ConverterFactory.IsTrimmedToVisibility.Convert((value as FrameworkElement)?.ActualWidth, targetType, value, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
