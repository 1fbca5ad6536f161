/*
 * Wraps a WaggonDriverConfigFile element and exposes its text content as Value. Edits change the
 * wrapped element, which ToXElement returns as is.
 */
using System;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class CFCoreWaggonDriverConfigFileElement
	{
		private readonly XElement element;

		public CFCoreWaggonDriverConfigFileElement(XElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			this.element = element;
		}

		public CFCoreWaggonDriverConfigFileElement()
		{
			element = new XElement("WaggonDriverConfigFile");
		}

		public string Value
		{
			get
			{
				return element.Value;
			}
			set
			{
				// SetValue replaces all content of the element with the text; passing null throws
				// ArgumentNullException.
				element.SetValue(value);
			}
		}

		public XElement ToXElement()
		{
			return element;
		}
	}
}
