/*
 * Finds noNamespaceSchemaLocation attributes on an element by local name only, so any namespace
 * prefix matches.
 */
namespace BelneVel.Editors.Xml
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public static class XElementExtensions
    {
        const string NoNamespaceSchemaLocationName = "noNamespaceSchemaLocation";

        /// <summary>
        /// Any exception during the scan is turned into false.
        /// </summary>
        public static bool HasScheme(this XElement element)
        {
            try
            {
                return element.Attributes().Select(atttibute => atttibute.Name.LocalName).Any(attributeName => attributeName == NoNamespaceSchemaLocationName);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Lazily yields the value of every matching attribute, in document order; the sequence is
        /// empty when there is none.
        /// </summary>
        public static IEnumerable<string> GetSchemaPaths(this XElement element)
        {
            var attributes = element.Attributes();
            foreach (var attribute in attributes)
            {
                if (attribute.Name.LocalName == NoNamespaceSchemaLocationName)
                {
                    yield return attribute.Value;
                }
            }
        }
    }
}
