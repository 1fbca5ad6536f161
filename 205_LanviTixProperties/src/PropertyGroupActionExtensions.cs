using System.Collections.Generic;

namespace LanviTix.Properties
{
    public static class PropertyGroupActionExtensions
    {
        /// <summary>
        /// Sets one action on the property's group (see <see cref="PropertyDescriptorMetadata.SetGroupActions{T}(T, IEnumerable{PropertyGridAction})"/>).
        /// </summary>
        public static T SetGroupActions<T>(this T property, PropertyGridAction action) where T : IPropertyDescriptor
        {
            return property.SetGroupActions(new List<PropertyGridAction> { action });
        }
    }
}
