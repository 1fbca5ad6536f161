/*
 * Wraps a Sensor XML element with ConfigFile and ID attributes. The SensorFile property is held
 * only in memory and is never written to the element. SensorConfig collects these wrappers and
 * re-adds their live elements when serializing.
 */
using BelneVel.CoreUtil.ExtensionMethods;
using System;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class Sensor
    {
        private readonly XElement element;

        public Sensor(XElement element)
        {
            // A null element throws ArgumentNullException.
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        public Sensor()
        {
            this.element = new XElement("Sensor");
        }

        public string ConfigFile
        {
            get { return this.element.GetAttributeValue("ConfigFile"); }
            set { this.element.SetAttributeValue("ConfigFile", value); }
        }

        public int ID
        {
            get { return this.element.GetAttributeValue<int>("ID"); }
            set { this.element.SetAttributeValue("ID", value); }
        }

        public NGSensorFile SensorFile { get; set; }

        public XElement ToXElement()
        {
            return this.element;
        }
    }
}
