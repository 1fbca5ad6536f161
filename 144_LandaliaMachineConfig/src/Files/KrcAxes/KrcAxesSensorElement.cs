/*
 * Wraps a Sensor element and exposes its ID and MeasureChannelId attributes as strings, read and
 * written directly on that element. The parameterless constructor creates a new Sensor element,
 * which ToXElement returns so it can be placed under a parent.
 */
using Landalia.MachineConfig.Tools;
using System;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.KrcAxes
{
	public class KrcAxesSensorElement
	{
		private readonly XElement element;

		public string ID
		{
			get
			{
				return element.GetAttributeValue("ID");
			}
			set
			{
				element.SetAttributeValue("ID", value);
			}
		}

		public string MeasureChannelId
		{
			get
			{
				return element.GetAttributeValue("MeasureChannelId");
			}
			set
			{
				element.SetAttributeValue("MeasureChannelId", value);
			}
		}

		public KrcAxesSensorElement(XElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			this.element = element;
		}

		public KrcAxesSensorElement()
		{
			element = new XElement("Sensor");
		}

		public XElement ToXElement()
		{
			return element;
		}
	}
}
