/*
 * Wraps the bus-topology positionData element, which carries a CRC attribute read as an unsigned
 * integer and a collection of positionDevice children. The default element name is positionData
 * rather than one built from the class name.
 */
using Landalia.MachineConfig.Tools;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;

// ReSharper disable once CheckNamespace
namespace Landalia.MachineConfig.Files.Safety.BusTopology
{
    public class AxisPositionDevicesElement :
        XElementBase
    {
        private readonly XAttributeTypedValueReference<uint> crc;
        private readonly XElementSequence<PositionDeviceElement> positionDevice;

        public AxisPositionDevicesElement() :
            this(BusTopologyDocument.DefaultNamespace + "positionData")
        {
        }

        public AxisPositionDevicesElement(XName name) :
            this(new XElement(name))
        {
        }
        public AxisPositionDevicesElement(XElement element) :
            base(element)
        {
            // The CRC is an attribute of this element, so unlike the children it needs no
            // placement callback.
            crc = new XAttributeTypedValueReference<uint>(Element, "CRC");
            var positionDeviceElementName = Namespace + "positionDevice";
            // New positionDevice children go in through AddFirst. The factory lambda wraps each
            // XElement as a PositionDeviceElement, which is the type PositionDevices and
            // CreatePositionDevice hand out.
            positionDevice = new XElementSequence<PositionDeviceElement>(
                Element,
                positionDeviceElementName,
                x => new PositionDeviceElement(x),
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
        public ICollection<PositionDeviceElement> PositionDevices => positionDevice;

        public PositionDeviceElement CreatePositionDevice() =>
            positionDevice.Create();

    }
}
