/*
 * Lets a property grid show a double as text and parse typed text back into a double. Other types
 * are handled by the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    /// <summary>
    /// Converts between double and its grid text.
    /// </summary>
    internal class TypeConverterDouble : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // Parses with the thread's current culture, not the culture argument. Text that is
                // not a number throws a FormatException.
                return double.Parse((string)value);
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // Formats with the f format, which gives two decimals in the current culture:
                // 1.23456 shows as 1.23, and the other digits are dropped from the grid text.
                return $"{value:f}";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
