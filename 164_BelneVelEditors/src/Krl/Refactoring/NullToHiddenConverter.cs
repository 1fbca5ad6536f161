/*
 * Makes a WPF binding hide its target element when the bound value is null or its string form is
 * empty, and show it otherwise.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace BelneVel.Editors.Krl.Refactoring
{
    public class NullToHiddenConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                // Hidden keeps the element's layout space, unlike Collapsed, so the surrounding
                // layout does not shift.
                return Visibility.Hidden;
            }

            if (string.IsNullOrEmpty(value.ToString()))
            {
                return Visibility.Hidden;
            }

            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: converting back is not supported.
            throw new NotSupportedException();
        }
    }
}
