// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    public static class PropertyContainerExtensions
    {
        /// <summary>Creates a property under the first free default name ("Property", "Property2" ...); the caller renames it.</summary>
        public static IProperty CreateProperty(this IPropertyContainer container, Type type, PropertyConstraintType constraintType)
        {
            string name = "Property";
            for (int i = 2; container.GetProperty(name) != null; i++)
            {
                name = "Property" + i;
            }

            return container.CreateProperty(type, constraintType, name);
        }
    }
}
