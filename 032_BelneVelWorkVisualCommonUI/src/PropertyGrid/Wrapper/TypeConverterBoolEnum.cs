/*
 * Converts between the strings "True"/"False" and BoolEnum, so a bool value can be edited as an
 * enum dropdown. From a string, bool.Parse decides the result; to a string, TRUE gives "True" and
 * any other value gives "False". All other conversions go to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    internal class TypeConverterBoolEnum : TypeConverter
    {
        public enum BoolEnum
        {
            TRUE,
            FALSE,
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string)) return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value.GetType() == typeof(string))
            {
                // bool.Parse ignores case and surrounding spaces, so " true " gives TRUE, while
                // "1" or "yes" throws FormatException.
                return bool.Parse((string)value) ? BoolEnum.TRUE : BoolEnum.FALSE;
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return ((BoolEnum)value == BoolEnum.TRUE).ToString();
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
