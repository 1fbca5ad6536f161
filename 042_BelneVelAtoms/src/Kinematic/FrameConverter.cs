/*
 * Lets a property grid edit a Frame as KRL text as well as through its expanded properties. Text
 * is always parsed and written with the invariant culture, whatever culture is passed.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace BelneVel.Atoms.Kinematic
{
    /// <summary>
    /// Shows a <see cref="Frame"/> expanded and as KRL text "{X 0,Y 0,Z 0,A 0,B 0,C 0}", and reads it back from that text.
    /// </summary>
    public class FrameConverter : GenericExpandableTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text == null)
                return base.ConvertFrom(context, culture, value);

            // Each comma-separated part keeps only its last space-separated token, so X 1.5 and a
            // bare 1.5 both read as 1.5. A part that is not a number makes double.Parse throw a
            // FormatException.
            double[] values = text.Trim('{', '}', ' ').Split(',')
                .Select(part => double.Parse(part.Trim().Split(' ').Last(), CultureInfo.InvariantCulture)).ToArray();
            // For example, {X 1,Y 2,Z 3} yields three values and is refused.
            if (values.Length != 6)
                throw new FormatException("A frame needs the six values X, Y, Z, A, B, C: " + text);
            return new Frame(values[0], values[1], values[2], values[3], values[4], values[5]);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is Frame)
                return ((Frame)value).ToKRL();
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
