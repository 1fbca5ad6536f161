/*
 * Wraps a required XML element, rejecting null at construction, and reads and writes its Version
 * attribute as a string.
 */
using System;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Generated.CFCore
{
    public class SchemaElement
    {
        private readonly XElement element;

        public SchemaElement(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            this.element = element;
        }

        public string Version
        {
            get
            {
                return element.GetAttributeValue(nameof(Version));
            }

            // Under XElement.SetAttributeValue, setting null removes the Version attribute.
            set
            {
                element.SetAttributeValue(nameof(Version), value);
            }
        }
    }
}
