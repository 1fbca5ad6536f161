/*
 * Combines several bound values into one visibility that is Hidden if any value is null or false,
 * so the element keeps its layout space.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LanviTix.Properties.Editors.Table.Converters
{
    /// <inheritdoc />
    internal class MultiNullOrFalseToHiddenConverter : IMultiValueConverter
    {
        /// <inheritdoc />
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values is null)
            {
                return Visibility.Hidden;
            }

            foreach (var value in values)
            {
                // Non-bool values count as present, e.g. true and a string give Visible, while
                // true and null give Hidden; an empty array also gives Visible.
                if (value is null || value is bool boolValue && !boolValue)
                {
                    return Visibility.Hidden;
                }
            }

            return Visibility.Visible;
        }

        /// <inheritdoc />
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[]
            {
                Binding.DoNothing
            };
        }
    }
}
