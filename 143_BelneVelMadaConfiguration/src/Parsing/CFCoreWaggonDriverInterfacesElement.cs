/*
 * Represents a WaggonDriverInterfaces element as a lazily built, cached list of interface
 * wrappers. ToXElement replaces the element's content with the wrappers' elements, so additions
 * and removals in the list are written back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class CFCoreWaggonDriverInterfacesElement
	{
		private readonly XElement element;

		private IList<CFCoreWaggonDriverInterfaceElement> waggonDriverInterfaces;

		public CFCoreWaggonDriverInterfacesElement(XElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			this.element = element;
		}

		public IList<CFCoreWaggonDriverInterfaceElement> Interfaces
		{
			get
			{
				if (waggonDriverInterfaces == null)
				{
					// Takes every child element whatever its name, because each interface is
					// identified by its tag.
					waggonDriverInterfaces = (from x in element.Elements()
					                          select new CFCoreWaggonDriverInterfaceElement(x)).ToList();
				}
				return waggonDriverInterfaces;
			}
		}

		public XElement ToXElement()
		{
			// Building the query reads Interfaces immediately, so the cached list exists before
			// RemoveNodes. The detached elements are then re-added rather than copied.
			IEnumerable<XElement> content = from i in Interfaces
			                                select i.ToXElement();
			element.RemoveNodes();
			element.Add(content);
			return element;
		}
	}
}
