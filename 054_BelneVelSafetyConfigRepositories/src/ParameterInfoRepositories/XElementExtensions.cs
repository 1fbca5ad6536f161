/*
 * Reads attribute values from XML elements, either as raw strings or converted to a requested
 * type. Each method throws ArgumentNullException for a null element or attribute name. A missing
 * attribute throws ArgumentException everywhere except GetOptionalAttributeValue, which returns an
 * empty string instead. The typed variants parse with the invariant culture, so '1.5' converts to
 * one and a half whatever the machine's locale.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories
{
    public static class XElementExtensions
    {
        /// <summary>
        /// Required-attribute variant; GetOptionalAttributeValue is the one that tolerates an
        /// absent attribute.
        /// </summary>
        public static string GetAttributeValue(this XElement element, string attributeName)
        {
            if (element == null) throw new ArgumentNullException("element");
            if (attributeName == null) throw new ArgumentNullException("attributeName");
            
            var attribute = element.Attribute(attributeName);

            if (attribute == null)
            {
                throw new ArgumentException("The attribute with the name " + attributeName + " was not found");
            }
            
            return attribute.Value;
        }

        /// <summary>
        /// An absent attribute and one present with an empty value both return an empty string, so
        /// callers cannot tell the two apart.
        /// </summary>
        public static string GetOptionalAttributeValue(this XElement element, string attributeName)
        {
            if (element == null) throw new ArgumentNullException("element");
            if (attributeName == null) throw new ArgumentNullException("attributeName");

            var attribute = element.Attribute(attributeName);

            if (attribute == null)
            {
                return string.Empty;
            }

            return attribute.Value;
        }

        /// <summary>
        /// T is limited to IConvertible types. Text that cannot be parsed makes Convert.ChangeType
        /// throw FormatException, and a number too large for T throws OverflowException; both reach
        /// the caller directly rather than as the ArgumentException below.
        /// </summary>
        public static T GetAttributeValue<T>(this XElement element, string attributeName) where T : IConvertible
        {
            if (element == null) throw new ArgumentNullException("element");
            if (attributeName == null) throw new ArgumentNullException("attributeName");

            var attribute = element.Attribute(attributeName);

            if (attribute == null)
            {
                throw new ArgumentException("The attribute with the name " + attributeName + " was not found");
            }

            // Das hier muss mit CultureInfo.Invariant gemacht werden, weil sonst der SchemaValidator fehlerhaft aussteigt
            // (siehe XmlParametersInfoMetaProvider.ValidateXmlToSchemaXsd).
            // Der SchemeValidator liest die meta.xml ein und prüft diese gegen das Schema dev_usersettings.xsd.
            var value = Convert.ChangeType(attribute.Value, typeof(T), CultureInfo.InvariantCulture);
            if (value != null)
            {
                return (T)value;
            }

            throw new ArgumentException(
                string.Format(
                    "The '{0}' couldn't be converted to type '{1}' in method '{2}'!",
                    "changeType",
                    typeof(T),
                    "GetAttributeValue"));
        }

        /// <summary>
        /// Same steps as the generic variant, but the target type is chosen at run time and the
        /// result comes back boxed as object, so the caller casts it; a null dataType is rejected
        /// as well.
        /// </summary>
        public static object GetAttributeValue(this XElement element, string attributeName, Type dataType)
        {
            if (element == null) throw new ArgumentNullException("element");
            if (attributeName == null) throw new ArgumentNullException("attributeName");
            if (dataType == null) throw new ArgumentNullException("dataType");

            var attribute = element.Attribute(attributeName);

            if (attribute == null)
            {
                throw new ArgumentException("The attribute with the name " + attributeName + " was not found");
            }

            // Das hier muss mit CultureInfo.Invariant gemacht werden, weil sonst der SchemaValidator fehlerhaft aussteigt
            // (siehe XmlParametersInfoMetaProvider.ValidateXmlToSchemaXsd).
            // Der SchemeValidator liest die meta.xml ein und prüft diese gegen das Schema dev_usersettings.xsd.
            var value = Convert.ChangeType(attribute.Value, dataType, CultureInfo.InvariantCulture);
            if (value != null)
            {
                return value;
            }

            throw new ArgumentException(
                string.Format(
                    "The '{0}' couldn't be converted to type '{1}' in method '{2}'!",
                    "changeType",
                    dataType,
                    "GetAttributeValue"));
        }
    }
}
