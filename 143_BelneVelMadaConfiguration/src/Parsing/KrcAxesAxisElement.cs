/*
 * Wraps an Axis element, keeping its ControlType, Coupling, ID and Mode attributes on that
 * element. The StandAlone wrapper lives only in a field: ToXElement returns the element unchanged
 * and does not add StandAlone.
 */
using System;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class KrcAxesAxisElement
	{
		private readonly XElement element;

		private KrcAxesStandAloneElement standalone;

		public KrcAxesAxisElement(XElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			this.element = element;
		}

		public KrcAxesAxisElement()
		{
			element = new XElement("Axis");
			// A new Axis element has no StandAlone child for the getter to find, so a fresh
			// wrapper is created here.
			standalone = new KrcAxesStandAloneElement();
		}

		public string ControlType
		{
			get
			{
				return element.GetAttributeValue("ControlType", null);
			}
			set
			{
				element.SetAttributeValue("ControlType", value);
			}
		}

		public bool Coupling
		{
			get
			{
				return element.GetAttributeValue("Coupling", false);
			}
			set
			{
				// Written as "true" or "false".
				element.SetAttributeValue("Coupling", value);
			}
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

		public string Mode
		{
			get
			{
				return element.GetAttributeValue("Mode", null);
			}
			set
			{
				element.SetAttributeValue("Mode", value);
			}
		}

		public KrcAxesStandAloneElement StandAlone
		{
			get
			{
				if (standalone == null)
				{
					// Built from the existing StandAlone child on first read and then cached.
					XElement element = this.element.Element("StandAlone");
					standalone = new KrcAxesStandAloneElement(element);
				}
				return standalone;
			}
			set
			{
				// Replaces only the cached wrapper; the XML is not touched.
				standalone = value;
			}
		}

		public XElement ToXElement()
		{
			return element;
		}
	}
}
