namespace BelneVel.CoreUtil.ExtensionMethods
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Xml.Linq;

    public static class XElementExtensions
    {
        /// <summary>
        /// Gets the value of an attribute, or null if the attribute is missing.
        /// </summary>
        public static string GetAttributeValue(this XElement element, string name)
        {
            return element.Attribute(name)?.Value;
        }

        public static string GetAttributeValue(this XElement element, string name, string defaultValue)
        {
            return element.Attribute(name)?.Value ?? defaultValue;
        }

        public static bool ContainsAttribute(this XElement element, XName name)
        {
            return element.Attribute(name) != null;
        }

        /// <summary>
        /// Gets the value of an attribute converted to T, or the default of T (see the overload with a default value).
        /// </summary>
        public static T GetAttributeValue<T>(this XElement element, string name)
        {
            return element.GetAttributeValue(name, default(T));
        }

        /// <summary>
        /// Gets the value of an attribute converted to T (enums by name, ignoring case), or the default value if
        /// the attribute is missing or its value cannot be converted.
        /// </summary>
        public static T GetAttributeValue<T>(this XElement element, string name, T defaultValue)
        {
            string text = element.Attribute(name)?.Value;
            if (text == null)
            {
                return defaultValue;
            }

            try
            {
                return typeof(T).IsEnum
                    ? (T)Enum.Parse(typeof(T), text, true)
                    : (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(null, CultureInfo.InvariantCulture, text);
            }
            catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is NotSupportedException || ex.InnerException is FormatException)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Gets the text of the child element of that name, or null if the element has no such child.
        /// </summary>
        public static string GetElementValue(this XElement element, string name)
        {
            return element.Element(name)?.Value;
        }

        /// <summary>
        /// Gets the value of the child element of that name, or the default value if the child is
        /// missing or its text is not a value of that type.
        /// </summary>
        public static T GetElementValue<T>(this XElement element, string name, T defaultValue = default(T))
        {
            string text = element.Element(name)?.Value;
            if (text == null)
            {
                return defaultValue;
            }

            try
            {
                return typeof(T).IsEnum
                    ? (T)Enum.Parse(typeof(T), text, true)
                    : (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(null, CultureInfo.InvariantCulture, text);
            }
            catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is NotSupportedException || ex.InnerException is FormatException)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Removes the attribute of that name, if the element has it.
        /// </summary>
        public static void RemoveAttribute(this XElement element, XName name)
        {
            element.Attribute(name)?.Remove();
        }
    }
}
