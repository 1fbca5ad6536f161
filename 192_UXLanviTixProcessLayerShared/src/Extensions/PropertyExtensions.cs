using System;
using Create3D = TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions
{
    /// <summary>
    /// Extension methods working on <see cref="Create3D.IProperty"/>
    /// </summary>
    public static class PropertyExtensions
    {
        /// <summary>
        /// Type safe method for setting a value to a <see cref="Create3D.IProperty"/>
        /// </summary>
        /// <typeparam name="T">the type of the given value</typeparam>
        /// <param name="value">the new value to set</param>
        /// <returns>the <see cref="Create3D.IProperty"/></returns>
        public static void SetValueTypeSafe<T>(this Create3D.IProperty property, T value)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));
            // Falls back to the current value's runtime type when PropertyType is null. If both
            // are unknown, any value is assigned directly.
            Type valueType = value?.GetType() ?? typeof(T), propertyType = property.PropertyType ?? property.Value?.GetType();
            // A subclass can be assigned to its base type, and null can go into reference or
            // Nullable types. Interface implementations do not count as subclasses, so they fall
            // through to conversion.
            if (ValueCanBeDirectlyAssigned(propertyType, valueType, value))
            {
                property.Value = value;
                return;
            }
            // Other values go through ImplicitTypeConverter, and an unconvertible value throws
            // without changing the property.
            if (!UX.LanviTix.ProcessLayer.Shared.Utilities.ImplicitTypeConverter.IsImplicitlyConvertible(valueType, value, propertyType, out var castResult))
            {
                throw new ArgumentException($"Type does not match, property type is {propertyType?.FullName}, but value type is {valueType?.FullName}", nameof(value));
            }
            property.Value = castResult;
        }

        private static bool AssigningNullToNullable(Type propertyType, Object value) {
            // Assigning null is only direct for reference types or Nullable<T>. Null into a plain
            // value type falls through to conversion.
            return (!propertyType.IsValueType || Nullable.GetUnderlyingType(propertyType) != null) && value == null;
        }

        private static bool ValueCanBeDirectlyAssigned(Type propertyType, Type valueType, object value) {
            return propertyType == null || valueType == propertyType || valueType.IsSubclassOf(propertyType) || AssigningNullToNullable(propertyType, value);
        }
    }
}
