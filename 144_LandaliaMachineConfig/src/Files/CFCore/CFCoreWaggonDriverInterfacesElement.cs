/*
 * Wraps a WaggonDriverInterfaces element in which each direct child element, whatever its name,
 * becomes one interface entry in a cached list; ToXElement rewrites the children from that list.
 */
namespace Landalia.MachineConfig.Files.CFCore
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public class CFCoreWaggonDriverInterfacesElement
    {
        private readonly XElement element;

        public CFCoreWaggonDriverInterfacesElement(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            this.element = element;
        }

        private IList<CFCoreWaggonDriverInterfaceElement> waggonDriverInterfaces;

        public IList<CFCoreWaggonDriverInterfaceElement> Interfaces => waggonDriverInterfaces ?? (waggonDriverInterfaces = element.Elements().Select(x => new CFCoreWaggonDriverInterfaceElement(x)).ToList());

        public XElement ToXElement()
        {
            // Interfaces is read here, before RemoveNodes, so the list reflects the current
            // children; the Select is lazy and runs only inside Add, after clearing. Each entry's
            // element is re-added in list order, so entries removed from the list drop out of the
            // XML and added ones are appended.
            var elements = Interfaces.Select(i => i.ToXElement());
            element.RemoveNodes();
            element.Add(elements);
            return element;
        }
    }
}
