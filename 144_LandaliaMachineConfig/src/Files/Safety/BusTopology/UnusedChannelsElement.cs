using System.Collections.Generic;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.Safety.BusTopology
{
    /// <summary>
    /// Represents a network/unusedChannels element.
    /// </summary>
    public class UnusedChannelsElement : XElementBase
    {
        /// <summary>
        /// The CRC attribute is read and written as an unsigned 32-bit value; the property is
        /// nullable.
        /// </summary>
        private readonly XAttributeTypedValueReference<uint> crc;
        private readonly XElementSequence<DeviceChannelElement> deviceChannel;

        public UnusedChannelsElement()
        : this(BusTopologyDocument.DefaultNamespace + "unusedChannels")
        {
        }

        public UnusedChannelsElement(XName name)
            : this(new XElement(name))
        {
        }

        /// <summary>
        /// Wraps an existing element; both references are bound to it here.
        /// </summary>
        public UnusedChannelsElement(XElement element)
            : base(element)
        {
            this.crc = new XAttributeTypedValueReference<uint>(this.Element, "CRC");

            var deviceInterfaceElementName = this.Namespace + "deviceChannel";
            // New channels are inserted with AddFirst, so each created channel comes before the
            // ones already present.
            this.deviceChannel = new XElementSequence<DeviceChannelElement>(this.Element, deviceInterfaceElementName, x => new DeviceChannelElement(x), (p, e) => p.AddFirst(e));
        }

        /// <summary>
        /// Gets or sets the checksum of the device.
        /// </summary>
        public uint? Crc
        {
            get { return this.crc.Value; }
            set { this.crc.Value = value; }
        }

        /// <summary>
        /// Gets the device channel elements.
        /// </summary>
        public ICollection<DeviceChannelElement> DeviceChannels
        {
            // Returns the sequence object itself, not a copy.
            get { return this.deviceChannel; }
        }

        /// <summary>
        /// Create an device channel element.
        /// </summary>
        /// <returns>The new created element.</returns>
        public DeviceChannelElement CreateDeviceChannel()
        {
            return this.deviceChannel.Create();
        }
    }
}
