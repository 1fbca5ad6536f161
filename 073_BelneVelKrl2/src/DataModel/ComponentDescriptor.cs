using System;
using System.Reflection;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// Describes an component usage.
    /// Accelerates the process of getting and setting component values in the <see cref="Variable"/> class by caching reflection data.
    /// </summary>
    public class ComponentDescriptor
    {
        private readonly KrlComponentAttribute attribute;
        private readonly PropertyInfo propertyInfo;
        private Type type;

        /// <summary>Initializes a new instance of the <see cref="ComponentDescriptor"/> class.</summary>
        /// <param name="attribute">The component attribute.</param>
        /// <param name="propertyInfo">The information about the property on which the attribute was defined.</param>
        public ComponentDescriptor(KrlComponentAttribute attribute, PropertyInfo propertyInfo)
        {
            this.attribute = attribute;
            this.propertyInfo = propertyInfo;
        }

        /// <summary>Gets the KRL component name.</summary>
        /// <value>The KRL component name.</value>
        public string ComponentName => attribute.Name;

        /// <summary>Gets the order of this component relative to others.</summary>
        /// <value>The order.</value>
        public int Order => attribute.Order;

        /// <summary>Gets the name of the associated property.</summary>
        /// <value>The name of the associated property.</value>
        public string PropertyName => propertyInfo.Name;

        /// <summary>Gets the type of the property.</summary>
        /// <value>The type of the property.</value>
        public Type Type => type ?? (type = ComputeType());

        /// <summary>Gets the value for the given object. If the property is <code>null</code> a <see cref="ComponentNotInitializedException"/> will be thrown.</summary>
        /// <param name="owner">The owner of the property value.</param>
        public object GetValue(object owner)
            => GetValue(owner, () => { throw new ComponentNotInitializedException(ComponentName); });

        /// <summary>Gets the value for the given object. If the property is <code>null</code> the default value will be returned.</summary>
        /// <param name="owner">The owner of the property value.</param>
        /// <param name="defaultValue">The value that should be used if the property is <code>null</code>.</param>
        public object GetValue(object owner, Func<object> defaultValue)
        {
            if (owner == null)
                throw new ArgumentNullException(nameof(owner));

            // A null property value is replaced by the result of the fallback; the fallback is
            // only invoked when the property is null.
            return propertyInfo.GetValue(owner) ?? defaultValue();
        }

        /// <summary>Sets the value for the given object.</summary>
        /// <param name="owner">The owner of the property value.</param>
        /// <param name="value">Value that should be set.</param>
        public void SetValue(object owner, object value)
        {
            if (owner == null)
                throw new ArgumentNullException(nameof(owner));

            // The value is converted to the component type first, so a boxed int can be stored
            // into a double property.
            propertyInfo.SetValue(owner, ConvertType(value));
        }

        private Type ComputeType()
        {
            // An explicit type on the attribute takes precedence over the declared property type.
            if (attribute.Type != null)
                return attribute.Type;

            // For an int? property this yields int, so conversions target the underlying value
            // type.
            var underlyingType = Nullable.GetUnderlyingType(propertyInfo.PropertyType);

            return underlyingType ?? propertyInfo.PropertyType;
        }

        private object ConvertType(object value)
        {
            if (value == null)
                return null;

            // Throws when the value is not IConvertible or cannot be converted to the component
            // type.
            return Convert.ChangeType(value, Type);
        }

        /// <summary>Returns whether the value of this property can be null.</summary>
        /// <returns><code>true</code>, if the property can be null; otherwise <code>false</code>.</returns>
        public bool CanBeNull()
        {
            // ComputeType strips Nullable, so the declared property type is checked as well.
            return Nullable.GetUnderlyingType(Type) != null
                || !propertyInfo.PropertyType.IsValueType
                || Nullable.GetUnderlyingType(propertyInfo.PropertyType) != null;
        }
    }
}
