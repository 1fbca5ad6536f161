/*
 * Wraps a Machine XML element and its Name attribute; setting Name to null removes the attribute.
 * ToXElement hands back the same live element, which AxisFile places right after the version.
 */
using BelneVel.CoreUtil.ExtensionMethods;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class Machine
    {
        private readonly XElement element;

        public Machine(XElement element)
        {
            this.element = element;
        }

        public Machine()
        {
            element = new XElement("Machine");
        }

        public string Name
        {
            get { return this.element.GetAttributeValue("Name", null); }
            set { this.element.SetAttributeValue("Name", value); }
        }

        public XElement ToXElement()
        {
            return element;
        }
    }
}
