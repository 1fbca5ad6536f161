/*
 * Wraps a SupplyConfiguration element, exposing its Supply children as a cached list and
 * rebuilding the element's children from that list in ToXElement.
 */
namespace Landalia.MachineConfig.Files.CFCore
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public class CFCoreSupplyConfigurationElement
    {
        private readonly XElement element;

        public CFCoreSupplyConfigurationElement()
        {
            element = new XElement("SupplyConfiguration");
        }

        public CFCoreSupplyConfigurationElement(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            this.element = element;
        }
        private IList<CFCoreSupplyElement> supply;

        public IList<CFCoreSupplyElement> Supply => supply ?? (supply = element.Elements("Supply").Select(x => new CFCoreSupplyElement(x)).ToList());

        public XElement ToXElement()
        {
            // The list must be read before the children are removed: building it for the first
            // time afterwards would find no Supply elements, and the element would be written back
            // empty.
            var supplies = Supply;
            // Removes every child element, not only Supply ones; each list entry then re-adds its
            // own Supply element in list order.
            element.Elements().Remove();

            foreach (var supplyelement in supplies)
            {
                element.Add(supplyelement.ToXElement());
            }

            return element;
        }
    }
}
