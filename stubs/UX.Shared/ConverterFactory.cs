// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace TelveVo.UX.Shared
{
    public static class ConverterFactory
    {
        /// <summary>
        /// Converts the available width (value) of an element (parameter) to Visible when the element needs more
        /// width than that, i.e. when its content is trimmed, else to Collapsed.
        /// </summary>
        public static IValueConverter IsTrimmedToVisibility { get; } = new TrimmedToVisibility();

        private sealed class TrimmedToVisibility : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (!(value is double width) || !(parameter is FrameworkElement element))
                {
                    return Visibility.Collapsed;
                }

                element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                return element.DesiredSize.Width > width ? Visibility.Visible : Visibility.Collapsed;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
