/*
 * Wraps one Axis element of the simulation axes file, holding its ConfigFile and ID attributes
 * plus a SimuAxisFile reference that exists only in memory.
 */
using System;
using System.Xml.Linq;
using System.Xml.XPath;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.MadaConfiguration.Parsing.SimuAxis;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class SimuAxesAxisElement
    {
        private readonly XElement element;

        public SimuAxesAxisElement(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            this.element = element;
        }

        /// <summary>
        /// Creates a standalone Axis element, ready to be passed to SimuAxesAxesElement.Add.
        /// </summary>
        public SimuAxesAxisElement()
        {
            element = new XElement("Axis");
        }

        public string ConfigFile
        {
            get { return element.GetAttributeValue("ConfigFile"); }
            set { element.SetAttributeValue("ConfigFile", value); }
        }

        public string ID
        {
            get { return element.GetAttributeValue("ID"); }
            set { element.SetAttributeValue("ID", value); }
        }

        /// <summary>
        /// Not stored in XML; SimuAxesFile fills it after asking its loader for the file named by
        /// ConfigFile.
        /// </summary>
        public SimuAxisFile SimuAxisFile { get; set; }

        public XElement ToXElement()
        {
            return element;
        }
    }
}
