/*
 * Builds an XPath step for an element, with an optional predicate that joins its attribute tests
 * with "and".
 */
using System;
using System.Text;

namespace BelneVel.FieldbusMerge.Utils.XMLMerger
{
    class XmlNode
    {
        private readonly XmlAttributeValue[] attributes;
        private readonly string name;

        public XmlNode(String name)
        {
            this.name = name;
        }

        public XmlNode(String name, params XmlAttributeValue[] attributes)
        {
            this.name = name;
            this.attributes = attributes;
        }

        public string GetXPath()
        {
            // Only a null attribute array gives the bare name, and the one-argument constructor
            // leaves the array null.
            if (attributes == null)
            {
                return name;
            }

            // Example: Item with attributes id 1 and type x gives Item[@id = '1' and @type = 'x'].
            return $"{name}[{GetAttributeXPath()}]";
        }

        private string GetAttributeXPath()
        {
            var sb = new StringBuilder();

            var first = true;
            foreach (var attribute in attributes)
            {
                if (!first)
                {
                    sb.Append(" and ");
                }

                sb.Append(attribute.GetXPath());

                first = false;
            }

            return sb.ToString();
        }
    }
}
