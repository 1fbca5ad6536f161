/*
 * Wraps a "PropertiesElement" XML element and exposes its Capacity attribute as a double, read
 * from and written to that element directly. ToXElement returns the same live element, so property
 * changes are included when it is saved.
 */
using BelneVel.CoreUtil.ExtensionMethods;
using System;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class PropertiesElement
    {
        private readonly XElement element;

        public PropertiesElement(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException("element");
        }

        public PropertiesElement()
        {
            this.element = new XElement("PropertiesElement");
        }

        public double Capacity
        {
            get
            {
                return this.element.GetAttributeValue<double>("Capacity");
            }

            set
            {
                this.element.SetAttributeValue("Capacity", value);
            }
        }

        public XElement ToXElement()
        {
            return this.element;
        }
    }
}
