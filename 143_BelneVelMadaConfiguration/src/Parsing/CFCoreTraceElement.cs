/*
 * Wraps a Trace element and exposes its Samples attribute as an unsigned 16-bit number. Edits go
 * straight to the wrapped element, which ToXElement returns unchanged.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class CFCoreTraceElement
	{
		private readonly XElement element;

		public CFCoreTraceElement()
		{
			element = new XElement("Trace");
		}

		public CFCoreTraceElement(XElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			this.element = element;
		}

		public ushort Samples
		{
			get
			{
				return element.GetAttributeValue<ushort>("Samples");
			}
			set
			{
				// Uses the invariant culture, so 512 is always written as "512".
				element.SetAttributeValue("Samples", value.ToString(CultureInfo.InvariantCulture));
			}
		}

		public XElement ToXElement()
		{
			return element;
		}
	}
}
