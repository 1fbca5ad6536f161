/*
 * Wraps a Limit XML element that holds a current and a speed attribute; every constructor ends up
 * with a Limit element, and the setters write into it directly.
 */
using System;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class Limit
    {
        private readonly XElement element;

        public Limit(XElement element)
        {
            // Only the local name is checked; a null element throws NullReferenceException here.
            if (!element.Name.LocalName.Equals("Limit"))
            {
                throw new ArgumentException("Element must have the name Limit");
            }

            this.element = element;
        }

        public Limit()
        {
            element = new XElement("Limit");
        }

        public Limit(double current, double speed)
            : this()
        {
            Current = current;
            Speed = speed;
        }

        public double Current
        {
            get { return element.GetAttributeValue<double>("Current"); }
            set { element.SetAttributeValue("Current", value); }
        }

        public double Speed
        {
            get { return element.GetAttributeValue<double>("Speed"); }
            set { element.SetAttributeValue("Speed", value); }
        }

        public XElement ToXElement()
        {
            return element;
        }
    }
}
