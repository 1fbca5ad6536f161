/*
 * Wraps one Axis element. Its Control and WaggonDriverInterfaces children are exposed as wrappers
 * created on first read and then cached, and the Passive attribute is read live on each access.
 */
namespace Landalia.MachineConfig.Files.CFCore
{
    using System;
    using Landalia.MachineConfig.Tools;
    using System.Xml.Linq;

    public class CFCoreAxisElement
    {
        private readonly XElement element;

        /// <summary>
        /// Builds the minimal tree the getters need, a Control holding a Controller plus an empty
        /// WaggonDriverInterfaces, so Control, Control.Controller and WaggonDriverInterfaces can
        /// all be read on a new axis without throwing.
        /// </summary>
        public CFCoreAxisElement()
        {
            element = new XElement("Axis",
                new XElement("Control", new XElement("Controller")),
                new XElement("WaggonDriverInterfaces")
                );
        }

        public CFCoreAxisElement(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        private CFCoreControlElement control;

        public CFCoreControlElement Control
        {
            get
            {
                if (control == null)
                {
                    // If the axis has no Control child, Element returns null and the wrapper
                    // constructor throws ArgumentNullException, so this getter fails instead of
                    // returning null.
                    var e = element.Element("Control");
                    control = new CFCoreControlElement(e);
                }
                return control;
            }
        }

        public bool Passive => element.GetAttributeValue<bool>("Passive");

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
    }
}
