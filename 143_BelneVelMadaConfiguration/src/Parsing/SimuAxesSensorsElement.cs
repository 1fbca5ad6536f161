/*
 * Holds the Sensor children of a Sensors element as a cached wrapper list and builds a new Sensors
 * element from that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class SimuAxesSensorsElement
	{
        private XElement element;
		private IList<SimuAxesSensorElement> sensor;

        public SimuAxesSensorsElement(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            this.element = element;
        }

        public IList<SimuAxesSensorElement> Sensor
		{
			get
			{
				if (sensor == null)
				{
                    sensor = element.Elements("Sensor").Select(x => new SimuAxesSensorElement(x)).ToList();
				}
				return sensor;
			}
		}

        public XElement ToXElement()
        {
            // Sensor is read before the field is replaced, so an uncached list is filled from the
            // loaded children rather than from the new empty element; attributes of the old
            // element are not kept.
            IList<SimuAxesSensorElement> sensors = this.Sensor;
            element = new XElement("Sensors");
            foreach (SimuAxesSensorElement sensor in sensors)
            {
                element.Add(sensor.ToXElement());
            }
            return element;
        }
	}
}
