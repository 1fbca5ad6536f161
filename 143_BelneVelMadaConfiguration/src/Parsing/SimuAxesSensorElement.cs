/*
 * Wraps one Sensor element of the simulation axes file, with ConfigFile and ID attributes and a
 * SimuSensorFile reference kept only in memory.
 */
using System;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class SimuAxesSensorElement
    {
        private readonly XElement element;

        public SimuAxesSensorElement(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            this.element = element;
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
        /// Set by SimuAxesFile.LoadChildren from the loader result for ConfigFile, and never
        /// written to XML.
        /// </summary>
        public SimuSensor.SimuSensorFile SimuSensorFile { get; set; }

        /// <summary>
        /// Returns the element itself, which SimuAxesSensorsElement adds into its new Sensors
        /// element.
        /// </summary>
        public XElement  ToXElement()
        {
            return element;
        }
    }
}
