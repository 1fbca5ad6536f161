using System;
using Create3D = TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions
{
    /// <summary>
    /// Extension methods working on <see cref="Create3D.ISnapperProperty"/>
    /// </summary>
    public static class SnapperPropertyExtensions
    {
        /// <summary>
        /// Type safe method for setting a value to a <see cref="Create3D.ISnapperProperty"/>
        /// </summary>
        /// <typeparam name="T">the type of the given value</typeparam>
        /// <param name="value">the new value to set</param>
        /// <returns>the <see cref="Create3D.ISnapperProperty"/></returns>
        public static void SetValueTypeSafe<T>(this Create3D.ISnapperProperty property, T value)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));
            // The only type information is the stored value's runtime type. A property holding
            // null accepts anything.
            Type valueType = value?.GetType() ?? typeof(T), propertyType = property.Value?.GetType();
            if (propertyType == null || valueType == propertyType || valueType.IsSubclassOf(propertyType) || AssigningNullToNullable(propertyType, value))
            {
                property.Value = value;
                return;
            }
            if (!UX.LanviTix.ProcessLayer.Shared.Utilities.ImplicitTypeConverter.IsImplicitlyConvertible(valueType, value, propertyType, out var castResult))
            {
                throw new ArgumentException($"Type does not match, property type is {propertyType.FullName}, but value type is {valueType.FullName}", nameof(value));
            }
            property.Value = castResult;
        }

        private static bool AssigningNullToNullable(Type propertyType, Object value) {
            // Unlike the IProperty version, null into a boxed value type is never direct, so it is
            // sent to conversion. A boxed Nullable never shows as Nullable at runtime.
            return !propertyType.IsValueType && value == null;
        }
    }
}
