using System;

namespace LanviTix.Properties
{
    /// <summary>
    /// Info box set-up without a chosen text style.
    /// </summary>
    public static class InfoBoxMetadata
    {
        /// <summary>
        /// Shows the property as an info box in the normal text style.
        /// </summary>
        /// <param name="property">The property descriptor.</param>
        /// <returns>The input <paramref name="property"/>.</returns>
        public static T UseInfoBox<T>(this T property) where T : IPropertyDescriptor
        {
            return property.UseInfoBox(InfoTextStyle.Normal);
        }
    }
}
