/*
 * Wraps a torque device element. The default constructor names it torqueDevice in the bus topology
 * default namespace, and all behaviour comes from BaseDeviceElement.
 */
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.Safety.BusTopology
{
    public class TorqueDeviceElement : BaseDeviceElement
    {
        public TorqueDeviceElement()
            : this(BusTopologyDocument.DefaultNamespace + "torqueDevice")
        {
        }

        public TorqueDeviceElement(XName name)
            : this(new XElement(name))
        {
        }

        public TorqueDeviceElement(XElement element)
            : base(element)
        {
        }
    }
}
