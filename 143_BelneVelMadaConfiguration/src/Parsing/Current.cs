/*
 * Wraps a "Current" XML element holding three double-valued current limits, which the properties
 * read from and write to its attributes. The element constructor requires a non-null element and
 * edits it in place. Unlike the sibling wrappers, ToXElement builds a fresh element from the three
 * values.
 */
using BelneVel.CoreUtil.ExtensionMethods;
using System;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class Current
    {
        private readonly XElement element;

        public Current(XElement element)
        {
            // A null element is rejected here, before any property touches it.
            this.element = element ?? throw new ArgumentNullException("element");
        }

        public Current()
        {
            this.element = new XElement("Current");
        }

        public double MaxCurrent1s
        {
            get
            {
                return this.element.GetAttributeValue<double>("MaxCurrent1s");
            }

            set
            {
                this.element.SetAttributeValue("MaxCurrent1s", value);
            }
        }

        public double MaxCurrent30s
        {
            get
            {
                return this.element.GetAttributeValue<double>("MaxCurrent30s");
            }

            set
            {
                this.element.SetAttributeValue("MaxCurrent30s", value);
            }
        }

        public double MaxCurrent60s
        {
            get
            {
                return this.element.GetAttributeValue<double>("MaxCurrent60s");
            }

            set
            {
                this.element.SetAttributeValue("MaxCurrent60s", value);
            }
        }

        public XElement ToXElement()
        {
            // The new element holds only MaxCurrent60s, MaxCurrent30s and MaxCurrent1s, added in
            // that attribute order. Other attributes or children of the wrapped element are not
            // copied, and changes to the returned element do not reach this object.
            var current = new XElement("Current");

            current.SetAttributeValue("MaxCurrent60s", MaxCurrent60s);
            current.SetAttributeValue("MaxCurrent30s", MaxCurrent30s);
            current.SetAttributeValue("MaxCurrent1s", MaxCurrent1s);

            return current;
        }
    }
}
