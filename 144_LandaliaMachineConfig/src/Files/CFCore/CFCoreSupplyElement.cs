/*
 * Wraps one Supply element and its WaggonDriverInterfaces child, which is wrapped on first read
 * and cached; ToXElement rewrites the supply so that child is its only content.
 */
namespace Landalia.MachineConfig.Files.CFCore
{
    using System;
    using System.Xml.Linq;

    public class CFCoreSupplyElement
    {
        private readonly XElement element;

        /// <summary>
        /// Creates the child the getter expects, so WaggonDriverInterfaces can be read on a new
        /// supply without throwing.
        /// </summary>
        public CFCoreSupplyElement()
        {
            element = new XElement("Supply",
                new XElement("WaggonDriverInterfaces")
                );
        }

        public CFCoreSupplyElement(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            this.element = element;
        }

        private CFCoreWaggonDriverInterfacesElement waggondriverinterfaces;

        public CFCoreWaggonDriverInterfacesElement WaggonDriverInterfaces
        {
            get
            {
                if (waggondriverinterfaces == null)
                {
                    var e = element.Element("WaggonDriverInterfaces");
                    waggondriverinterfaces = new CFCoreWaggonDriverInterfacesElement(e);
                }
                return waggondriverinterfaces;
            }
        }

        public XElement ToXElement()
        {
            var elements = WaggonDriverInterfaces.ToXElement();

            // RemoveNodes clears all content, including text and any other children, and detaches
            // the interfaces element; Add then puts that same element back as the sole child.
            element.RemoveNodes();
            element.Add(elements);

            return element;
        }
    }
}
