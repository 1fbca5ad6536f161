/*
 * Converts doubles to and from text for property-grid editing, showing fixed-point text and
 * parsing typed input.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace BelneVel.PropertyGridWrappers.Common
{
    internal class TypeConverterDouble : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // double.Parse uses the current thread culture, not the culture argument; text
                // that does not parse throws FormatException.
                return double.Parse((string)value);
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // Fixed-point with default precision, so 3.14159 shows as "3.14" where the culture
                // uses two decimal digits.
                return $"{value:f}";
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
