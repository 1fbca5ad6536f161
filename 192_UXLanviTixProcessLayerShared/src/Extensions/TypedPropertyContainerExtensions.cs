using System;
using Create3D = TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions
{
    /// <summary>
    /// Overloads of <see cref="PropertyContainerExtensions"/> taking the property type as type argument,
    /// or no default value.
    /// </summary>
    public static class TypedPropertyContainerExtensions
    {
        /// <summary>Adds a property of the type without a default value.</summary>
        public static Create3D.IProperty AddProp(this Create3D.IPropertyContainer propertyContainer, Type type, String name)
        => PropertyContainerExtensions.AddProp(propertyContainer, type, name, null, null, null);

        /// <summary>Adds a property of type <typeparamref name="T"/> without a default value.</summary>
        public static Create3D.IProperty AddProp<T>(this Create3D.IPropertyContainer propertyContainer, String name)
        => PropertyContainerExtensions.AddProp(propertyContainer, typeof(T), name, null, null, null);

        /// <summary>Adds a property of type <typeparamref name="T"/>, see <see cref="PropertyContainerExtensions.AddProp(Create3D.IPropertyContainer, Type, String, Action, String, Object)"/>.</summary>
        public static Create3D.IProperty AddProp<T>(this Create3D.IPropertyContainer propertyContainer, String name, Action onchange, String values, Object def)
        => PropertyContainerExtensions.AddProp(propertyContainer, typeof(T), name, onchange, values, def);
    }
}
