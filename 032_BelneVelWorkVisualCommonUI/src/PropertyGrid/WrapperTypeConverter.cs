using System;
using System.ComponentModel;
using System.Globalization;

using BelneVel.Atoms.Kinematic;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid
{
    /// <summary>
    /// WrapperTypeConverter converts objects to strings in case they got wrapped and the wrapper has a ToString override
    /// </summary>
    public class WrapperTypeConverter:GenericExpandableTypeConverter
    {
        /// <summary>
        /// Gives a null value an empty string instead of passing it to the base converter. Other
        /// values use their own ToString, so a wrapper's override is what the grid shows.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                if (value == null)
                {
                    return "";
                }
                else
                {
                    return value.ToString();
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }


    }
}
