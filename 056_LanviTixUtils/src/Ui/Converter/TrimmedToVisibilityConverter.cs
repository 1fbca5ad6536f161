/*
 * Adapts a shared visibility converter so that a binding can pass a whole element instead of its
 * width.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using TelveVo.UX.Shared;

namespace LanviTix.Utils.Ui.Converter
{
    [ValueConversion(typeof(FrameworkElement), typeof(Visibility))]
    public class TrimmedToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The element's ActualWidth becomes the value and the element itself the parameter, so
            // the caller's own parameter is dropped; a non-element input passes null as the width.
            return ConverterFactory.IsTrimmedToVisibility.Convert((value as FrameworkElement)?.ActualWidth, targetType, value, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterFactory.IsTrimmedToVisibility.ConvertBack((value as FrameworkElement)?.ActualWidth, targetType, value, culture);
        }
    }
}
