namespace LanviTix.Properties
{
    /// <summary>
    /// Fluent setters of a descriptor's value and visibility, for the property box's providers.
    /// </summary>
    public static class PropertyDescriptorSetupExtensions
    {
        /// <summary>Sets the descriptor's value and returns it.</summary>
        public static T WithValue<T>(this T property, object value) where T : AdaptablePropertyDescriptor
        {
            property.Value = value;
            return property;
        }

        /// <summary>Shows (or hides) the descriptor in the property box and returns it.</summary>
        public static T SetVisible<T>(this T property, bool isVisible = true) where T : AdaptablePropertyDescriptor
        {
            property.IsVisible = isVisible;
            return property;
        }
    }
}
