/*
 * Wraps a SensorConfig element and lazily builds a cached list of Sensor wrappers over its Sensor
 * children. ToXElement rebuilds the element's children from that list, so edits to the list appear
 * in the output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.NextGenDriveTech
{
    using Tools;

    internal class SensorConfig
    {
        private readonly XElement element;

        private IList<Sensor> sensor;

        public SensorConfig(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            this.element = element;
        }

        public SensorConfig()
        {
            element = new XElement("SensorConfig");
        }

        internal SensorConfig(string xmlContent) : this(XElement.Parse(xmlContent))
        {
        }

        public IList<Sensor> Sensor
        {
            get
            {
                if (sensor == null)
                {
                    sensor = element.Elements("Sensor").Select(x => new Sensor(x)).ToList();
                }

                return sensor;
            }
        }

        public XElement ToXElement()
        {
            // Sensor must be read before the removal, because on a first call it fills the cache
            // from the children that the next line deletes.
            var sensors = Sensor;
            // Every child element is removed, including any not named Sensor. Only the listed
            // sensors are re-added, using their existing elements.
            element.Elements().Remove();
            foreach (var sensor in sensors)
            {
                element.Add(sensor.ToXElement());
            }

            return element;
        }
    }
}
