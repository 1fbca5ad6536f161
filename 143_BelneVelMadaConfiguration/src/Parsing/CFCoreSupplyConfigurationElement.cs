/*
 * Represents a SupplyConfiguration element as a list of supply wrappers, built lazily from its
 * Supply children. ToXElement rebuilds the element's children from that list, so entries added or
 * removed in the list are written back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class CFCoreSupplyConfigurationElement
	{
		private readonly XElement element;

		private IList<CFCoreSupplyElement> supply;

		public CFCoreSupplyConfigurationElement()
		{
			element = new XElement("SupplyConfiguration");
		}

		public CFCoreSupplyConfigurationElement(XElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			this.element = element;
		}

		public IList<CFCoreSupplyElement> Supply
		{
			get
			{
				// The list is built on first access and cached, so later direct changes to the XML
				// are not picked up.
				if (supply == null)
				{
					supply = (from x in element.Elements("Supply")
					          select new CFCoreSupplyElement(x)).ToList();
				}
				return supply;
			}
		}

		public XElement ToXElement()
		{
			// Supply is read before the children are removed. A first access after removal would
			// build an empty list.
			IList<CFCoreSupplyElement> items = Supply;
			// Removes every child element, including any that are not named Supply.
			element.Elements().Remove();
			foreach (CFCoreSupplyElement item in items)
			{
				element.Add(item.ToXElement());
			}
			return element;
		}
	}
}
