/*
 * Wraps an ExternalSensor XML element, reading and writing its gear ratio, speed-lag limit, pole
 * pair number and type as attributes of that one element.
 */
using System;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class ExternalSensor
	{
		private readonly XElement element;

		/// <summary>
		/// The element is taken as given, with no name or null check.
		/// </summary>
		public ExternalSensor(XElement element)
		{
			this.element = element;
		}
        public ExternalSensor() : this(new XElement("ExternalSensor")){}

		public string GearRatio
		{
			get { return element.GetAttributeValue("GearRatio",null); }
			// SetAttributeValue removes the attribute when the value is null, so assigning null
			// clears GearRatio instead of writing an empty value.
			set { element.SetAttributeValue("GearRatio", value); }
		}

		public double MaxSpeedLag
		{
			get { return element.GetAttributeValue<double>("MaxSpeedLag");}
			set { element.SetAttributeValue("MaxSpeedLag", value); }
		}

		public int PosEncPolePairNumber
		{
			get { return element.GetAttributeValue<int>("PosEncPolePairNumber");}
			set { element.SetAttributeValue("PosEncPolePairNumber", value); }
		}

		public string Type
		{
			get { return element.GetAttributeValue("Type", null); }
			set { element.SetAttributeValue("Type", value); }
		}

        public XElement ToXElement()
        {
            return element;
        }
	}
}
