/*
 * Wraps one interface element whose tag is the interface name, with Channel and Index stored as
 * attributes. Edits apply to the wrapped element, which ToXElement returns.
 */
using System;
using System.Diagnostics;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
	[DebuggerDisplay("{element}")]
	public class CFCoreWaggonDriverInterfaceElement
	{
		private readonly XElement element;

		/// <summary>
		/// The name becomes the XML tag, so it must be a valid XML name; otherwise the conversion
		/// to XName throws.
		/// </summary>
		public CFCoreWaggonDriverInterfaceElement(string name)
			: this(new XElement(name))
		{
		}

		public CFCoreWaggonDriverInterfaceElement(XElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			this.element = element;
		}

		public string Name
		{
			get
			{
				// Read-only because it is the element's tag. Only the local part is returned,
				// without any namespace.
				return element.Name.LocalName;
			}
		}

		public short Channel
		{
			get
			{
				return element.GetAttributeValue<short>("Channel");
			}
			set
			{
				element.SetAttributeValue("Channel", value);
			}
		}

		public short Index
		{
			get
			{
				return element.GetAttributeValue<short>("Index");
			}
			set
			{
				element.SetAttributeValue("Index", value);
			}
		}

		public XElement ToXElement()
		{
			return element;
		}
	}
}
