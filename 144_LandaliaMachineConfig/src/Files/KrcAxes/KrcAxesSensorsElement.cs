/*
 * Wraps a Sensors element. It builds a list of sensor wrappers lazily from the Sensor children, in
 * document order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.KrcAxes
{
	public class KrcAxesSensorsElement
	{
		private XElement element;

		private IList<KrcAxesSensorElement> sensorList;

		public IList<KrcAxesSensorElement> SensorList
		{
			get
			{
				if (sensorList == null)
				{
					sensorList = element.Elements("Sensor").Select((XElement x) => new KrcAxesSensorElement(x)).ToList();
				}
				return sensorList;
			}
		}

		public KrcAxesSensorsElement(XElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			this.element = element;
		}

		public void Add(KrcAxesSensorElement sensor)
		{
			// Add changes only the cached list; the XML changes only when ToXelement rebuilds it.
			SensorList.Add(sensor);
		}

		public XElement ToXelement()
		{
			// SensorList is read before the field is replaced, because the lazy list must be built
			// from the old element's Sensor children.
			IList<KrcAxesSensorElement> sensors = SensorList;
			// Replaces the wrapped element with a new Sensors element, so sensors given to Add
			// appear in the output.
			element = new XElement("Sensors");
			foreach (KrcAxesSensorElement item in sensors)
			{
				element.Add(item.ToXElement());
			}
			return element;
		}
	}
}
