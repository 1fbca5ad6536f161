/*
 * Wraps a PreFilter XML element and reads and writes its ID and ConfigFileName attributes directly
 * on that element. ToXElement does not return the wrapped element; it builds a new PreFilter
 * element from the current values.
 */
using System;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class CFCorePreFilterElement
	{
		private readonly XElement element;

		public CFCorePreFilterElement(XElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			this.element = element;
		}

		/// <summary>
		/// Starts from an empty PreFilter element and sets only ID, so ToXElement writes just the
		/// ID until ConfigFileName is assigned.
		/// </summary>
		public CFCorePreFilterElement(string id)
			: this(new XElement("PreFilter"))
		{
			ID = id;
		}

		public string ConfigFileName
		{
			get
			{
				return element.GetAttributeValue("ConfigFileName", null);
			}
			set
			{
				element.SetAttributeValue("ConfigFileName", value);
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

		public XElement ToXElement()
		{
			XElement xElement = new XElement("PreFilter", new XAttribute("ID", ID));
			// When ConfigFileName is null, the attribute is left out of the output instead of
			// being written empty.
			if (ConfigFileName != null)
			{
				xElement.Add(new XAttribute("ConfigFileName", ConfigFileName));
			}
			return xElement;
		}
	}
}
