// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    public static class PropertyContainerExtensions
    {
        /// <summary>Creates a property without a name; the caller names it.</summary>
        public static IProperty CreateProperty(this IPropertyContainer container, Type type, PropertyConstraintType constraintType)
        {
            return container.CreateProperty(type, constraintType, null);
        }
    }
}
