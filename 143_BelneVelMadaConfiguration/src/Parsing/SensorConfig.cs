/*
 * Holds a SensorConfig XML element and a lazily built list of Sensor wrappers over its direct
 * Sensor children. ToXElement writes back the list, not the original XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class SensorConfig
    {
        private readonly XElement element;

        private IList<Sensor> sensor;

        /// <summary>
        /// XElement.Parse throws XmlException on malformed content.
        /// </summary>
        internal SensorConfig(string xmlContent) : this(XElement.Parse(xmlContent))
        {
        }

        public SensorConfig(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        public SensorConfig()
        {
            this.element = new XElement("SensorConfig");
        }

        public IList<Sensor> Sensor =>
            this.sensor ?? (this.sensor = this.element.Elements("Sensor")
                .Select(x => new Sensor(x))
                .ToList());

        public XElement ToXElement()
        {
            // The list is read before the children are cleared so that the wrappers are kept. All
            // children are then replaced by the sensors' elements in list order, so list additions
            // and removals take effect and any non-Sensor child is dropped.
            var sensors = this.Sensor;
            this.element.Elements().Remove();

            foreach (var sensor in sensors)
            {
                this.element.Add(sensor.ToXElement());
            }

            return this.element;
        }
    }
}
