/*
 * Represents a Sensors element as a lazily built, cached list of sensor wrappers. ToXelement
 * builds a new Sensors element from the list and keeps it as the wrapped element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class KrcAxesSensorsElement
	{
		private XElement element;

		private IList<KrcAxesSensorElement> sensorList;

		public KrcAxesSensorsElement(XElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			this.element = element;
		}

		public IList<KrcAxesSensorElement> SensorList
		{
			get
			{
				if (sensorList == null)
				{
					sensorList = (from x in element.Elements("Sensor")
					              select new KrcAxesSensorElement(x)).ToList();
				}
				return sensorList;
			}
		}

		/// <summary>
		/// Changes only the cached list; the XML changes on the next ToXelement call.
		/// </summary>
		public void Add(KrcAxesSensorElement sensor)
		{
			SensorList.Add(sensor);
		}

		public XElement ToXelement()
		{
			// Read before the element is replaced, so a first access still parses the original
			// Sensor children.
			IList<KrcAxesSensorElement> sensors = SensorList;
			// Old attributes and non-Sensor children are dropped. Elements still attached to the
			// old tree are added as copies.
			element = new XElement("Sensors");
			foreach (KrcAxesSensorElement sensor in sensors)
			{
				element.Add(sensor.ToXElement());
			}
			return element;
		}
	}
}
