/*
 * Wraps a position device element. The default constructor names it positionDevice in the bus
 * topology default namespace, and all behaviour comes from BaseDeviceElement.
 */
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.Safety.BusTopology
{
    public class PositionDeviceElement : BaseDeviceElement
    {
        public PositionDeviceElement()
            : this(BusTopologyDocument.DefaultNamespace + "positionDevice")
        {
        }

        public PositionDeviceElement(XName name)
            : this(new XElement(name))
        {
        }

        public PositionDeviceElement(XElement element)
            : base(element)
        {
        }
    }
}
