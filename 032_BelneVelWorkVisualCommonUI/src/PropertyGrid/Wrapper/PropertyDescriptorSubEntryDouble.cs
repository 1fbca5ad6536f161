namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    using System.ComponentModel;

    /// <summary>
    /// Represents double subentries like the x,y,z property of a position.
    /// </summary>
    internal class PropertyDescriptorSubEntryDouble : PropertyDescriptorSubEntry<double>
    {
        /// <summary>
        /// The converter to convert the type
        /// </summary>
        private readonly TypeConverterDouble converter;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyDescriptorSubEntryDouble"/> class.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="propertyId">The property identifier.</param>
        /// <param name="subPropertyId">The sub property identifier.</param>
        /// <param name="displayName">The display name.</param>
        /// <param name="category">The category.</param>
        /// <param name="description">The description.</param>
        public PropertyDescriptorSubEntryDouble(
            object obj,
            string propertyId,
            string subPropertyId,
            string displayName,
            string category,
            string description)
            : base(obj, propertyId, subPropertyId, 0.0, displayName, category, description)
        {
            // The property type is fixed to double with a default of 0.0; the custom converter
            // controls how values are parsed and shown.
            this.converter = new TypeConverterDouble();
        }

        /// <summary>
        /// Gets the converter for the double value.
        /// </summary>
        public override TypeConverter Converter
        {
            get
            {
                return this.converter;
            }
        }
    }
}
