using System.ComponentModel;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    /// <summary>
    /// Double entry whose grid text goes through this descriptor's own TypeConverterDouble.
    /// </summary>
    internal class PropertyDescriptorEntryDouble : PropertyDescriptorEntry<double>
    {
        private readonly TypeConverterDouble converter;

        public PropertyDescriptorEntryDouble(object obj, string propertyId, string displayName, string category, string description) : base(obj, propertyId, 0, displayName, category, description)
        {
            converter = new TypeConverterDouble(); // Always use a new instance of the TypeConverter for the same reason as in "PropertyDescriptorEntry".
        }

        public override TypeConverter Converter => converter;
    }
}
