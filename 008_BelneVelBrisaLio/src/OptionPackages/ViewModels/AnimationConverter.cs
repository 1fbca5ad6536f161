/*
 * Turns a MessageSeverity value into a Visibility for WPF bindings. With no converter parameter it
 * shows only for Progress. With any parameter the result is reversed, so it shows for every other
 * severity. Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace BelneVel.BrisaLio.OptionPackages.ViewModels
{
    public class AnimationConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter == null)
            {
                return (MessageSeverity)value == MessageSeverity.Progress ? Visibility.Visible : Visibility.Collapsed;
            }

            return (MessageSeverity)value == MessageSeverity.Progress ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
