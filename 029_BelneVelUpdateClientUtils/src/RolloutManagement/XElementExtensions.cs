using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    /// <summary>
    /// Extensions for <see cref="XElement"/>
    /// </summary>
    internal static class XElementExtensions
    {
        /// <summary>
        /// Gets the value of the child element with the given name or the given default value.
        /// </summary>
        /// <param name="element">Parent element to search child or attribute value in.</param>
        /// <param name="elementName">Name of the child element to get value from.</param>
        /// <param name="defaultValue">Default value to return, if no value can be read.</param>
        /// <returns>The child element value read or the default value</returns>
        public static string GetElementValue(this XElement element, string elementName, string defaultValue)
        {
            // The null check is explicit because extension methods can be called on a null
            // receiver.
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            if (string.IsNullOrEmpty(elementName))
            {
                throw new ArgumentNullException(nameof(elementName), "Parameter 'elementName' should not be null or empty");
            }

            // Only a direct child with this name is considered. Attributes are ignored here,
            // unlike GetValue.
            var target = element.Element(elementName);

            if (target == null)
            {
                // A present but empty element returns an empty string, not the default value.
                return defaultValue;
            }

            return target.Value;
        }

        /// <summary>
        /// Gets the value of the child element or attribute value with the given name or the given default value.
        /// </summary>
        /// <typeparam name="T">Type of the value to read.</typeparam>
        /// <param name="element">Parent element to search child or attribute value in.</param>
        /// <param name="name">Name of the child element or attribute to get value from.</param>
        /// <param name="defaultValue">Default value to return, if no value can be read.</param>
        /// <returns>The child element or attribute value read or the default value.</returns>
        /// <exception cref="ArgumentNullException">
        /// Parameter element is null.
        /// Parameter elementName mustn't be null or empty.
        /// </exception>
        public static T GetValue<T>(this XElement element, string name, T defaultValue)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name), "Parameter 'elementName' should not be null or empty");
            }

            // Only a completely missing attribute or element gives the default. An empty or
            // malformed value reaches the conversion and may throw.
            var stringValue = GetStringValue<T>(element, name);

            if (stringValue == null)
            {
                return defaultValue;
            }

            return ChangeType<T>(stringValue);
        }

        private static string GetStringValue<T>(XElement element, string name)
        {
            // Firstly try to read from attribute.
            var attribute = element.Attributes(name).FirstOrDefault();
            if (attribute != null)
            {
                return attribute.Value;
            }

            // Finally return element value
            return element.Element(name)?.Value;
        }

        private static T ChangeType<T>(string value)
        {
            Type stringToType = typeof(T);

            if (stringToType.IsEnum)
            {
                // Enum.Parse is case-sensitive and throws for unknown names. Numeric strings are
                // accepted.
                return (T)Enum.Parse(stringToType, value);
            }

            if (stringToType.IsGenericType && stringToType.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                // Nullable<T> is unwrapped, because Convert.ChangeType cannot target a Nullable
                // type directly. For example, int? is converted as int.
                stringToType = stringToType.GetGenericArguments().First();
                if (stringToType.IsEnum)
                {
                    return (T)Enum.Parse(stringToType, value);
                }
            }
                        
            // The invariant culture is used, so "1.5" is read the same way on systems with a
            // comma decimal separator.
            return (T)Convert.ChangeType(value, stringToType, CultureInfo.InvariantCulture);
        }
    }
}
