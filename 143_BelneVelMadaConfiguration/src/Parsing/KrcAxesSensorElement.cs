/*
 * Wraps a Sensor element and reads and writes its ID and MeasureChannelId attributes as text on
 * that element. The parameterless constructor starts from an empty Sensor element.
 */
using System;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class KrcAxesSensorElement
	{
		private readonly XElement element;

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
				// Setting null removes the attribute.
				element.SetAttributeValue("MeasureChannelId", value);
			}
		}

		public XElement ToXElement()
		{
			return element;
		}
	}
}
