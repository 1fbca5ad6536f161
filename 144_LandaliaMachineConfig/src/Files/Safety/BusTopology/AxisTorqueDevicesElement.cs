/*
 * Wraps the bus-topology torqueData element, which carries a CRC attribute read as an unsigned
 * integer and a collection of torqueDevice children. The default element name is torqueData rather
 * than one built from the class name.
 */
using Landalia.MachineConfig.Tools;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;

// ReSharper disable once CheckNamespace
namespace Landalia.MachineConfig.Files.Safety.BusTopology
{
    public class AxisTorqueDevicesElement :
        XElementBase
    {
        private readonly XAttributeTypedValueReference<uint> crc;
        private readonly XElementSequence<TorqueDeviceElement> torqueDevice;

        public AxisTorqueDevicesElement() :
            this(BusTopologyDocument.DefaultNamespace + "torqueData")
        {
        }

        public AxisTorqueDevicesElement(XName name) :
            this(new XElement(name))
        {
        }
        public AxisTorqueDevicesElement(XElement element) :
            base(element)
        {
            // The CRC is an attribute of this element, so unlike the children it needs no
            // placement callback.
            crc = new XAttributeTypedValueReference<uint>(Element, "CRC");
            var torqueDeviceElementName = Namespace + "torqueDevice";
            // New torqueDevice children go in through AddFirst. The factory lambda wraps each
            // XElement as a TorqueDeviceElement, the type returned by TorqueDevices and
            // CreateTorqueDevice.
            torqueDevice = new XElementSequence<TorqueDeviceElement>(
                Element,
                torqueDeviceElementName,
                x => new TorqueDeviceElement(x),
                (p, e) => p.AddFirst(e));
        }

        public uint? Crc
        {
            get => crc.Value;
            set => crc.Value = value;
        }

        /// <summary>
        /// Returns the sequence object itself as ICollection, so changes go through it.
        /// </summary>
        public ICollection<TorqueDeviceElement> TorqueDevices => torqueDevice;

        public TorqueDeviceElement CreateTorqueDevice() =>
            torqueDevice.Create();

    }
}
