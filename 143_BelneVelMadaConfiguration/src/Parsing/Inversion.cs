/*
 * Wraps an Inversion XML element that holds three boolean attributes, Position, Torque and
 * Velocity, read and written directly on the live element. AxisFile places the returned element
 * just before Delay when it rebuilds its document.
 */
using BelneVel.CoreUtil.ExtensionMethods;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class Inversion
    {
        private readonly XElement element;
        public Inversion(XElement element)
        {
            this.element = element;
        }

        public Inversion()
        {
            this.element = new XElement("Inversion");
        }

        public bool Position
        {
            get { return this.element.GetAttributeValue<bool>("Position"); }
            // LINQ to XML writes a bool attribute as "true" or "false".
            set { this.element.SetAttributeValue("Position", value); }
        }

        public bool Torque
        {
            get { return this.element.GetAttributeValue<bool>("Torque"); }
            set { this.element.SetAttributeValue("Torque", value); }
        }

        public bool Velocity
        {
            get { return this.element.GetAttributeValue<bool>("Velocity"); }
            set { this.element.SetAttributeValue("Velocity", value); }
        }

        public XElement ToXElement()
        {
            return this.element;
        }
    }
}
