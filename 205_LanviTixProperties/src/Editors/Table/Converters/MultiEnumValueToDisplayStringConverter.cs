/*
 * Shows the display name of the allowed value that matches a raw value, taking the value from the
 * first binding and the property descriptor from the second.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace LanviTix.Properties.Editors.Table.Converters
{
    /// <inheritdoc />
    internal class MultiEnumValueToDisplayStringConverter : IMultiValueConverter
    {
        /// <inheritdoc />
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values is null || values.Length == 0 || values[0] is null)
            {
                return null;
            }

            var origValue = values[0];

            // Without a descriptor in the second slot the raw value is returned unchanged.
            if (values.Length < 2 || !(values[1] is IPropertyDescriptor descriptor))
            {
                return origValue;
            }

            // Each allowed value is compared with Equals, e.g. raw value 2 with allowed entries 1
            // and 2 returns entry 2's display name; a null list or no match falls back to the raw
            // value.
            var allowedValue = PropertyDescriptorMetadata.GetAllowedValues(descriptor)
                ?.FirstOrDefault(x => x.Value.Equals(origValue));

            if (allowedValue is null)
            {
                return origValue;
            }

            return allowedValue.DisplayName;
        }

        /// <inheritdoc />
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Conversion from localized display string to enum value is not supported");
        }
    }
}
