using System;
using System.ComponentModel;
using System.Globalization;
using BelneVel.Atoms.Path;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    /// <summary>
    /// Converter for InterpolationType to use the IEnumerable valid types.
    /// </summary>
    public class InterpolationTypeConverter : TypeConverter
    {
        /// <summary>
        /// Returns whether this converter can convert an object of the given type to the type of this
        /// converter, using the specified context.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="sourceType">A Type that represents the type you wish to convert from.</param>
        /// <returns>
        /// true if this converter can perform the conversion; otherwise, false.
        /// </returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Strings are accepted in addition to what the base converter supports, which lets the
            // grid turn dropdown text back into the enum.
            if (sourceType == typeof(string))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Converts the given object to the type of this converter, using the specified context and
        /// culture information.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">
        /// An optional CultureInfo to use as the current culture.
        /// </param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A null value throws NullReferenceException on GetType.
            if (value.GetType() == typeof(string))
            {
                // Parsing is case-sensitive and throws ArgumentException for unknown names.
                // Enum.Parse also accepts a numeric string such as "1".
                return Enum.Parse(typeof(InterpolationType), Convert.ToString(value));
            }

            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Returns a collection of standard values for the data type this type converter is
        /// designed for when provided with a format context.
        /// </summary>
        /// <param name="context">
        /// An ITypeDescriptorContext that provides a format context that can be used to extract
        /// additional information about the environment from which this converter is invoked. This
        /// parameter or properties of this parameter can be null.
        /// </param>
        /// <returns>
        /// A StandardValuesCollection that holds a standard set of valid values, or null if the data
        /// type does not support a standard set of values.
        /// </returns>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The dropdown lists only the types in MotionNodeWrapper.ValidInterpolationTypes, not
            // every enum member.
            return new StandardValuesCollection(MotionNodeWrapper.ValidInterpolationTypes);
        }

        /// <summary>
        /// Returns whether the collection of standard values returned from
        /// GetStandardValues() is an exclusive list of possible values, using the specified
        /// context.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <returns>
        /// true if the StandardValuesCollection returned from GetStandardValues() is an exhaustive
        /// list of possible values; false if other values are possible.
        /// </returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Marking the list exclusive makes the grid offer a closed list with no free-text
            // entry.
            return true;
        }

        /// <summary>
        /// Returns whether this object supports a standard set of values that can be picked from a
        /// list, using the specified context.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <returns>
        /// true if GetStandardValues(ITypeDescriptorContext) should be called to find a common set
        /// of values the object supports; otherwise, false.
        /// </returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
