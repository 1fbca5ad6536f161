/*
 * Wraps an actuatorDevice element in the bus-topology namespace. Joint ID, channel and GUID all
 * come from BaseDeviceElement, so the constructors here only choose the element name.
 */
using System.Xml.Linq;

// ReSharper disable once CheckNamespace
namespace Landalia.MachineConfig.Files.Safety.BusTopology
{
    public class ActuatorDeviceElement :
        BaseDeviceElement
    {
        public ActuatorDeviceElement() :
            this(BusTopologyDocument.DefaultNamespace + "actuatorDevice")
        {
        }

        public ActuatorDeviceElement(XName name) :
            this(new XElement(name))
        {
        }
        public ActuatorDeviceElement(XElement element) :
            base(element)
        {
        }
    }
}
