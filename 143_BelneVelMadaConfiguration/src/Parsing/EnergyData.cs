/*
 * Wraps an "EnergyData" XML element and maps its attributes b1 to b8 onto properties B1 to B8. B1
 * to B5 are plain doubles, while B6 to B8 are nullable so that an absent attribute can be told
 * apart from a stored value. Every property reads and writes the wrapped element itself, and
 * ToXElement hands back that same element, so edits made through the properties are what gets
 * serialised.
 */
using System;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class EnergyData
    {
        private readonly XElement element;

        /// <summary>
        /// A null element is rejected here rather than failing on the first property access.
        /// </summary>
        public EnergyData(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException("element");
        }

        public EnergyData()
        {
            // The new element starts with no attributes, so each value exists only after its
            // setter has run.
            this.element = new XElement("EnergyData");
        }

        public double B1
        {
            get
            {
                // XML attribute names are case-sensitive, and the names are the lowercase "b1" to
                // "b8", so attributes spelled with other casing in a file are not found.
                return this.element.GetAttributeValue<double>("b1");
            }

            set
            {
                this.element.SetAttributeValue("b1", value);
            }
        }

        public double B2
        {
            get
            {
                return this.element.GetAttributeValue<double>("b2");
            }

            set
            {
                this.element.SetAttributeValue("b2", value);
            }
        }

        public double B3
        {
            get
            {
                return this.element.GetAttributeValue<double>("b3");
            }

            set
            {
                this.element.SetAttributeValue("b3", value);
            }
        }

        public double B4
        {
            get
            {
                return this.element.GetAttributeValue<double>("b4");
            }

            set
            {
                this.element.SetAttributeValue("b4", value);
            }
        }

        public double B5
        {
            get
            {
                return this.element.GetAttributeValue<double>("b5");
            }

            set
            {
                this.element.SetAttributeValue("b5", value);
            }
        }

        /// <summary>
        /// The getter returns null when the attribute is absent; B7 and B8 behave the same.
        /// Setting null removes the attribute.
        /// </summary>
        public double? B6
        {
            get
            {
                return this.element.GetAttributeValue<double?>("b6");
            }

            set
            {
                this.element.SetAttributeValue("b6", value);
            }
        }

        public double? B7
        {
            get
            {
                return this.element.GetAttributeValue<double?>("b7");
            }

            set
            {
                this.element.SetAttributeValue("b7", value);
            }
        }

        public double? B8
        {
            get
            {
                return this.element.GetAttributeValue<double?>("b8");
            }

            set
            {
                this.element.SetAttributeValue("b8", value);
            }
        }

        public XElement ToXElement()
        {
            return this.element;
        }
    }
}
