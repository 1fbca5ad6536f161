/*
 * Wraps the bus-topology actuatorData element, which carries a CRC attribute read as an unsigned
 * integer and a collection of actuatorDevice children. Note that the default element name is
 * actuatorData, not a name built from the class name.
 */
using Landalia.MachineConfig.Tools;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;

// ReSharper disable once CheckNamespace
namespace Landalia.MachineConfig.Files.Safety.BusTopology
{
    public class AxisActuatorDevicesElement :
        XElementBase
    {
        private readonly XAttributeTypedValueReference<uint> crc;
        private readonly XElementSequence<ActuatorDeviceElement> actuatorDevice;

        public AxisActuatorDevicesElement() :
            this(BusTopologyDocument.DefaultNamespace + "actuatorData")
        {
        }

        public AxisActuatorDevicesElement(XName name) :
            this(new XElement(name))
        {
        }
        public AxisActuatorDevicesElement(XElement element) :
            base(element)
        {
            // The CRC is an attribute on this element, not a child element, so it takes no
            // placement callback.
            crc = new XAttributeTypedValueReference<uint>(Element, "CRC");
            var actuatorDeviceElementName = Namespace + "actuatorDevice";
            // New actuatorDevice children are placed with AddFirst on this element. The factory
            // lambda wraps each XElement as an ActuatorDeviceElement, and that wrapper is what
            // ActuatorDevices and CreateActuatorDevice return.
            actuatorDevice = new XElementSequence<ActuatorDeviceElement>(
                Element,
                actuatorDeviceElementName,
                x => new ActuatorDeviceElement(x),
                (p, e) => p.AddFirst(e));
        }

        public uint? Crc
        {
            get => crc.Value;
            set => crc.Value = value;
        }

        /// <summary>
        /// Returns the sequence object itself, typed as ICollection, so adds and removes go through
        /// it.
        /// </summary>
        public ICollection<ActuatorDeviceElement> ActuatorDevices => actuatorDevice;

        public ActuatorDeviceElement CreateActuatorDevice() =>
            actuatorDevice.Create();

    }
}
