/*
 * Wraps one Channel element of the FastMeasuring section and exposes its ID attribute; a null
 * element is rejected with ArgumentNullException.
 */
using System;
using System.Xml.Linq;
using System.Xml.XPath;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class SimuAxesChannelElement
    {
        private readonly XElement element;

        public SimuAxesChannelElement(XElement element)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            this.element = element;
        }
        public string ID
        {
            get { return element.GetAttributeValue("ID"); }
            set { element.SetAttributeValue("ID", value); }
        }

        /// <summary>
        /// Returns the live element, which SimuAxesFastMeasuringElement adds to its rebuilt
        /// section.
        /// </summary>
        public XElement ToXElement()
        {
            return element;
        }
    }
}
