/*
 * Wraps one AxisData XML element and reads and writes its attributes directly on it. Every setter
 * edits the live element that ToXElement returns, and AxisFile finds or creates that element and
 * places it in its rewritten document.
 */
using BelneVel.CoreUtil.ExtensionMethods;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class AxisData
    {
        private readonly XElement element;

        public AxisData(XElement element)
        {
            this.element = element;
        }

        /// <summary>
        /// Creates a detached AxisData element with no attributes. It joins a document only when an
        /// owner adds the result of ToXElement.
        /// </summary>
        public AxisData()
        {
            this.element = new XElement("AxisData");
        }

        public int MessageDisable
        {
            get { return this.element.GetAttributeValue<int>("MessageDisable"); }
            set { this.element.SetAttributeValue("MessageDisable", value); }
        }

        public string Mode
        {
            // Null is passed as the fallback. Assigning null removes the attribute, because
            // XElement.SetAttributeValue deletes an attribute when given null.
            get { return this.element.GetAttributeValue("Mode", null); }
            set { this.element.SetAttributeValue("Mode", value); }
        }

        public string Simulation
        {         
            get { return this.element.GetAttributeValue("Simulation", null); }
            set { this.element.SetAttributeValue("Simulation", value); }
        }

        public string Type
        {
            get { return this.element.GetAttributeValue("Type", null); }
            set { this.element.SetAttributeValue("Type", value); }
        }

        public XElement ToXElement()
        {
            return this.element;
        }
    }
}
