/*
 * Wraps a MeasureChannel element and exposes its ID attribute as text. The element is edited in
 * place and returned by ToXElement.
 */
using System;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class KrcAxesMeasureChannelElement
	{
		private readonly XElement element;

		public KrcAxesMeasureChannelElement(XElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			this.element = element;
		}

		public KrcAxesMeasureChannelElement(int id)
		{
			// The numeric id is stored as an attribute, so ID reads it back as text; for example,
			// 3 gives "3".
			element = new XElement("MeasureChannel", new XAttribute("ID", id));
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

		public XElement ToXElement()
		{
			return element;
		}
	}
}
