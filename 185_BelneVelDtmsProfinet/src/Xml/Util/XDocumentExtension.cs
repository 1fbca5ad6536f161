/*
 * Returns the named attribute's value on the first descendant element whose local name matches,
 * ignoring namespaces, or null when either the element or the attribute is absent.
 */
using System.Linq;
using System.Xml.Linq;

namespace BelneVel.Dtms.Profinet.Xml.Util
{
    internal static class XDocumentExtension
    {
        public static string GetAttributeValue(this XDocument document, string elementName, string attributeName)
        {
            var xmlAttribute = document.Descendants().FirstOrDefault(x => x.Name.LocalName == elementName)?.Attribute(attributeName);

            return xmlAttribute?.Value;
        }
    }
}
