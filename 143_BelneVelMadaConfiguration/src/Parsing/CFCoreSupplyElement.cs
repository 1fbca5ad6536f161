/*
 * Wraps a Supply element whose only written content is its WaggonDriverInterfaces section. The
 * section wrapper is created lazily, and ToXElement replaces all child nodes with the section's
 * rewritten element.
 */
using System;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class CFCoreSupplyElement
	{
		private readonly XElement element;

		private CFCoreWaggonDriverInterfacesElement waggondriverinterfaces;

		public CFCoreSupplyElement()
		{
			element = new XElement("Supply", new XElement("WaggonDriverInterfaces"));
		}

		public CFCoreSupplyElement(XElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			this.element = element;
		}

		public CFCoreWaggonDriverInterfacesElement WaggonDriverInterfaces
		{
			get
			{
				if (waggondriverinterfaces == null)
				{
					// If there is no WaggonDriverInterfaces child, Element returns null and the
					// section constructor throws ArgumentNullException.
					XElement element = this.element.Element("WaggonDriverInterfaces");
					waggondriverinterfaces = new CFCoreWaggonDriverInterfacesElement(element);
				}
				return waggondriverinterfaces;
			}
		}

		public XElement ToXElement()
		{
			// The section is read before RemoveNodes because the lazy getter looks up the child
			// that RemoveNodes detaches. Attributes of the Supply element are kept.
			XElement content = WaggonDriverInterfaces.ToXElement();
			element.RemoveNodes();
			element.Add(content);
			return element;
		}
	}
}
