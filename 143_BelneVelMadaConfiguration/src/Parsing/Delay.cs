/*
 * Wraps a Delay XML element whose ActValue and CmdValue attributes are read and written as doubles
 * on the live element. AxisFile finds or creates this element and writes it back after Inversion.
 */
using BelneVel.CoreUtil.ExtensionMethods;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class Delay
    {
        private readonly XElement element;

        public Delay(XElement element)
        {
            this.element = element;
        }

        /// <summary>
        /// Creates an empty, detached Delay element for a new axis document.
        /// </summary>
        public Delay()
        {
            this.element = new XElement("Delay");
        }

        public double ActValue
        {
            get { return this.element.GetAttributeValue<double>("ActValue"); }
            set { this.element.SetAttributeValue("ActValue", value); }
        }

        public double CmdValue
        {
            get { return this.element.GetAttributeValue<double>("CmdValue"); }
            set { this.element.SetAttributeValue("CmdValue", value); }
        }

        public XElement ToXElement()
        {
            return this.element;
        }
    }
}
