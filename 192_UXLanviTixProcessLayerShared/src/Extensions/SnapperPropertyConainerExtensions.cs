using System;
using System.Linq;
using UX.LanviTix.ProcessLayer.Shared.Implementations;
using Create3D = TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions
{
    /// <summary>
    /// Extension methods working on <see cref="Create3D.ISnapperPropertyContainer"/>
    /// </summary>
    public static class SnapperPropertyConainerExtensions
    {
        /// <summary>
        /// Creates a new <see cref="Create3D.ISnapperProperty"/> with a given name and value and adds it to a given <see cref="Create3D.ISnapperPropertyContainer"/>
        /// </summary>
        /// <typeparam name="T">the type of the value</typeparam>
        /// <param name="propertyName">the name of the property</param>
        /// <param name="propertyValue">the value of the property</param>
        /// <returns>the newly created property</returns>
        public static Create3D.ISnapperProperty CreateProperty<T>(this Create3D.ISnapperPropertyContainer propertyContainer, String propertyName, T propertyValue)
            => CreateProperty(
                    propertyContainer: propertyContainer,
                    propertyName: propertyName,
                    propertyValue: propertyValue,
                    isTemporary: false,
                    isVisible: false);

        /// <summary>
        /// Creates a new <see cref="Create3D.ISnapperProperty"/> with a given name and value and adds it to a given <see cref="Create3D.ISnapperPropertyContainer"/>
        /// </summary>
        /// <typeparam name="T">the type of the value</typeparam>
        /// <param name="propertyName">the name of the property</param>
        /// <param name="propertyValue">the value of the property</param>
        /// <param name="isTemporary">Sets a given bool value, which determines if the property will be persistent (false) or temporary (true)</param>
        /// <returns>the newly created property</returns>
        public static Create3D.ISnapperProperty CreateProperty<T>(this Create3D.ISnapperPropertyContainer propertyContainer, String propertyName, T propertyValue, Boolean isTemporary)
            => CreateProperty(
                    propertyContainer: propertyContainer,
                    propertyName: propertyName,
                    propertyValue: propertyValue,
                    isTemporary: isTemporary,
                    isVisible: false);

        /// <summary>
        /// Creates a new <see cref="Create3D.ISnapperProperty"/> with a given name and value and adds it to a given <see cref="Create3D.ISnapperPropertyContainer"/>
        /// </summary>
        /// <typeparam name="T">the type of the value</typeparam>
        /// <param name="propertyName">the name of the property</param>
        /// <param name="propertyValue">the value of the property</param>
        /// <param name="isTemporary">Sets a given bool value, which determines if the property will be persistent (false) or temporary (true)</param>
        /// <param name="isVisible">Sets a given bool value, which determines if the property will be visible for the user (true) or not (false)</param>
        /// <returns>the newly created property</returns>
        public static Create3D.ISnapperProperty CreateProperty<T>(this Create3D.ISnapperPropertyContainer propertyContainer, String propertyName,
            T propertyValue, Boolean isTemporary, Boolean isVisible)
        {
            if (propertyContainer == null) throw new ArgumentNullException(nameof(propertyContainer));
            // A duplicate name is not checked here; a second property is simply appended.
            // GetProperty then returns the first match.
            Create3D.ISnapperProperty property = new SnapperProperty()
            {
                Name = propertyName,
                Value = propertyValue,
                IsTemporary = isTemporary,
                IsVisible = isVisible
            };
            // Properties must be non-null here, even though GetProperty tolerates a null list.
            propertyContainer.Properties.Add(property);
            return property;
        }

        /// <summary>
        /// Creates a new <see cref="Create3D.ISnapperProperty"/> with a given name and an empty value and adds it to a given <see cref="Create3D.ISnapperPropertyContainer"/>
        /// </summary>
        /// <param name="propertyName">the name of the property</param>
        /// <returns>the newly created property</returns>
        public static Create3D.ISnapperProperty CreateProperty(this Create3D.ISnapperPropertyContainer propertyContainer, String propertyName)
            => CreateProperty<Object>(
                    propertyContainer: propertyContainer,
                    propertyName: propertyName,
                    propertyValue: null,
                    isTemporary: false,
                    isVisible: false);

        /// <summary>
        /// Reads the property's value of type <typeparamref name="T"/>; false (and the type's default) when it is missing or of another type.
        /// </summary>
        public static Boolean HasContainerPropertyValue<T>(this Create3D.ISnapperPropertyContainer propertyContainer, String propertyName, out T value)
        {
            return HasContainerPropertyValue(propertyContainer, propertyName, out value, default(T));
        }

        /// <summary>
        /// Gets the <see cref="Create3D.ISnapperProperty"/> with the given name from a given <see cref="Create3D.ISnapperPropertyContainer"/>
        /// </summary>
        /// <param name="propertyName">the name of the property</param>
        /// <returns>the property - null if it doesnt exist</returns>
        public static Create3D.ISnapperProperty GetProperty(this Create3D.ISnapperPropertyContainer propertyContainer, String propertyName)
        {
            if (propertyContainer == null) throw new ArgumentNullException(nameof(propertyContainer));
            // This is an exact, case-sensitive match. A property with a null Name throws.
            return propertyContainer?.Properties?.FirstOrDefault(p => p.Name.Equals(propertyName, StringComparison.InvariantCulture));
        }

        public static Object GetPropertyValue(this Create3D.ISnapperPropertyContainer propertyContainer, String propertyName)
        {
            return propertyContainer.GetProperty(propertyName)?.Value;
        }

        public static T GetPropertyValueOrDefault<T>(this Create3D.ISnapperPropertyContainer propertyContainer, String propertyName)
        {
            return propertyContainer.GetPropertyValueOrDefaultValue(propertyName, default(T));
        }

        public static T GetPropertyValueOrDefaultValue<T>(this Create3D.ISnapperPropertyContainer propertyContainer, String propertyName, T defaultValue)
        {
            propertyContainer.HasContainerPropertyValue(propertyName, out T value, defaultValue);
            return value;
        }

        public static Boolean HasContainerPropertyValue<T>(this Create3D.ISnapperPropertyContainer propertyContainer, String propertyName, out T value, T defaultValue)
        {
            // Null values and values of another runtime type both yield the default and return
            // false. The unboxing cast does not convert, so a boxed int read as long falls back.
            if (propertyContainer == null) throw new ArgumentNullException(nameof(propertyContainer));
            var rawValue = propertyContainer.GetPropertyValue(propertyName);
            if (rawValue == null)
            {
                value = defaultValue;
                return false;
            }
            try
            {
                // The direct cast cannot convert between value types, so a mismatch is caught and
                // the default is used instead.
                value = (T)rawValue;
                return true;
            }
            catch (InvalidCastException)
            {
                value = defaultValue;
                return false;
            }
        }

        /// <summary>
        /// Sets the <see cref="Create3D.ISnapperProperty"/> with the given name to a given value type to a given <see cref="Create3D.ISnapperPropertyContainer"/>.
        /// </summary>
        /// <typeparam name="T">the type of the new value</typeparam>
        /// <param name="propertyName">the name of the property</param>
        /// <param name="propertyValue">the new value of the <see cref="Create3D.ISnapperProperty"/></param>
        /// <param name="isTemporary">Sets a given bool value, which determines if the property will be persistent (false) or temporary (true)</param>
        public static void SetPropertyValue<T>(this Create3D.ISnapperPropertyContainer propertyContainer, String propertyName, T propertyValue, Boolean isTemporary)
        {
            // The property is created with IsTemporary false and IsVisible false when missing,
            // then updated afterwards.
            propertyContainer.SetPropertyValueAndReturn(propertyName, propertyValue).IsTemporary = isTemporary;
        }

        /// <summary>
        /// Sets the <see cref="Create3D.ISnapperProperty"/> with the given name to a given value type to a given <see cref="Create3D.ISnapperPropertyContainer"/>.
        /// </summary>
        /// <typeparam name="T">the type of the new value</typeparam>
        /// <param name="propertyName">the name of the property</param>
        /// <param name="propertyValue">the new value of the <see cref="Create3D.ISnapperProperty"/></param>
        /// <param name="isTemporary">Sets a given bool value, which determines if the property will be persistent (false) or temporary (true)</param>
        /// <param name="isVisible">Sets a given bool value, which determines if the property will be visible for the User (true) or not (false)</param>
        public static void SetPropertyValue<T>(this Create3D.ISnapperPropertyContainer propertyContainer, String propertyName, T propertyValue, Boolean isTemporary, Boolean isVisible)
        {
            Create3D.ISnapperProperty property = propertyContainer.SetPropertyValueAndReturn(propertyName, propertyValue);
            property.IsTemporary = isTemporary;
            property.IsVisible = isVisible;
        }

        /// <summary>
        /// Sets the <see cref="Create3D.ISnapperProperty"/> with the given name to a given value type to a given <see cref="Create3D.ISnapperPropertyContainer"/>.
        /// </summary>
        /// <typeparam name="T">the type of the new value</typeparam>
        /// <param name="propertyName">the name of the property</param>
        /// <param name="propertyValue">the new value of the <see cref="Create3D.ISnapperProperty"/></param>
        public static void SetPropertyValue<T>(this Create3D.ISnapperPropertyContainer propertyContainer, String propertyName, T propertyValue)
            => propertyContainer.SetPropertyValueAndReturn(propertyName, propertyValue);

        private static Create3D.ISnapperProperty SetPropertyValueAndReturn<T>(this Create3D.ISnapperPropertyContainer propertyContainer, String propertyName, T propertyValue)
        {
            if (propertyContainer == null) throw new ArgumentNullException(nameof(propertyContainer));
            // A missing property is first created with a null value, so its type is unknown and
            // any first value is assigned directly.
            Create3D.ISnapperProperty property = propertyContainer.GetProperty(propertyName) ?? propertyContainer.CreateProperty(propertyName);
            // Later writes are checked against the runtime type of the stored value, so a stored
            // value locks in the property's type.
            property.SetValueTypeSafe(propertyValue);

            return property;
        }
    }
}
