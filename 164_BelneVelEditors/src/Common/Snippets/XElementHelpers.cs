/*
 * Returns the text value of the first direct child element with the given name, or the supplied
 * default when no such element exists.
 */
using System.Linq;
using System.Xml.Linq;

namespace BelneVel.Editors.Common.Snippets
{
    public static class XElementHelpers
    {
        public static string ElementsValue(this XElement element, string nameOfElement, string defaultValue)
        {
            var elements = element.Elements(nameOfElement);
            if (elements.FirstOrDefault() == null)
            {
                return defaultValue;
            }
            return elements.First().Value;
        }
    }
}
