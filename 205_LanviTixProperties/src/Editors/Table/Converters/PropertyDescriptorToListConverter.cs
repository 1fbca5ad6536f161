/*
 * Wraps one property descriptor in a single-item list holding a new PropertyBox; any other input
 * returns Binding.DoNothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace LanviTix.Properties.Editors.Table.Converters
{
    /// <inheritdoc />
    public class PropertyDescriptorToListConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is IPropertyDescriptor descriptor)
            {
                // A new list and box are built on every conversion, and the box's factory returns
                // an array holding only this descriptor.
                return new List<object>
                {
                    // Creating the PropertyBox inline instead of using a resource, to avoid caching it's context.
                    new PropertyBox(() => new[] { descriptor })
                };
            }

            return Binding.DoNothing;
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
