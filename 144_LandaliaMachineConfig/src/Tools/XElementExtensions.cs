/*
 * Extension helpers for inserting child elements at an ordered position and for reading attributes
 * as strings, enums or other IConvertible value types. The attribute readers differ mainly in how
 * a missing attribute is handled: they throw ArgumentException, return a supplied default, or
 * return null. Non-enum conversions use the invariant culture, and enum names are parsed ignoring
 * case.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Tools
{
    public static class XElementExtensions
    {
        /// <summary>
        /// Candidates are scanned from last to first, so the new element goes after the last
        /// existing child of the latest-listed candidate name that is present. For example, with
        /// candidates (A, B) and only A children, it lands after the last A. With no match or a
        /// null list, it becomes the first child.
        /// </summary>
        public static void AddAfter(this XElement parentElement, XElement element, params XName[] candidatesThatComeBefore)
        {
            if (candidatesThatComeBefore != null)
            {
                foreach (XName item in Enumerable.Reverse(candidatesThatComeBefore))
                {
                    XElement xElement = parentElement.Elements(item).LastOrDefault();
                    if (xElement != null)
                    {
                        xElement.AddAfterSelf(element);
                        return;
                    }
                }
            }
            parentElement.AddFirst(element);
        }

        public static void AddLast(this XElement parentElement, XElement element)
        {
            // Inserting after the last child element keeps any trailing text or comment nodes
            // after the new element. Add is used only when there are no child elements.
            XElement xElement = parentElement.Elements().LastOrDefault();
            if (xElement != null)
                xElement.AddAfterSelf(element);
            else
                parentElement.Add(element);
        }

        public static bool ContainsAttribute(this XElement element, XName attributeName)
        {
            return element.Attribute(attributeName) != null;
        }

        public static string GetAttributeValue(this XElement element, XName attributeName)
        {
            var attribute = element.Attribute(attributeName);
            if (attribute == null)
                throw new ArgumentException(string.Format("The attribute with the name {0} was not found", attributeName));
            return attribute.Value;
        }

        public static string GetAttributeValue(this XElement element, XName attributeName, string defaultValue)
        {
            var attribute = element.Attribute(attributeName);
            if (attribute == null)
                return defaultValue;
            return attribute.Value;
        }

        public static T GetAttributeValue<T>(this XElement element, XName attributeName) where T : struct, IConvertible
        {
            var attribute = element.Attribute(attributeName);
            if (attribute == null)
                throw new ArgumentException(string.Format( "The attribute with the name {0} was not found",attributeName));
            // Enum.Parse ignores case here and also accepts numeric strings; the ChangeType call
            // only boxes the result back to T.
            if (typeof(T).IsEnum)
            {
                return (T)System.Convert.ChangeType(Enum.Parse(typeof(T), attribute.Value, true), typeof(T));
            }
            
            // A present but unconvertible value, such as "abc" for int, throws from
            // Convert.ChangeType instead of reaching the later exception.
            var ret = System.Convert.ChangeType(attribute.Value, typeof (T), CultureInfo.InvariantCulture);
            if(ret != null)
                return (T)ret;

            throw new ArgumentException(string.Format( "The attribute with the name {0} was not found",attributeName));
        }

        /// <summary>
        /// The default covers only a missing attribute; a present value that cannot convert still
        /// throws.
        /// </summary>
        public static T GetAttributeValue<T>(this XElement element, XName attributeName, T defaultValue) where T : struct, IConvertible
        {
            var attribute = element.Attribute(attributeName);
            if (attribute == null)
                return defaultValue;
            if (typeof (T).IsEnum)
            {
                return (T) System.Convert.ChangeType(Enum.Parse(typeof (T), attribute.Value, true), typeof (T));
            }
            
            var ret = System.Convert.ChangeType(attribute.Value, typeof(T), CultureInfo.InvariantCulture);
            if (ret != null)
                return (T)ret;
            
            return defaultValue;
        }

        /// <summary>
        /// Null means only that the attribute is missing. A present value converts as in the other
        /// overloads, including throwing on bad text.
        /// </summary>
        public static T? GetAttributeValueOrNull<T>(this XElement element, XName attributeName) where T : struct, IConvertible
        {
            var attribute = element.Attribute(attributeName);
            if (attribute == null)
                return null;
            if (typeof (T).IsEnum)
            {
                return (T) System.Convert.ChangeType(Enum.Parse(typeof (T), attribute.Value, true), typeof (T));
            }
            
            return (T) System.Convert.ChangeType(attribute.Value, typeof (T), CultureInfo.InvariantCulture);
        }
    }
}
