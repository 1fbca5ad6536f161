/*
 * Turns a device's identification and network settings into the DevPara element. The IDs and the
 * instance become attributes, and the station name is written together with its length. Address,
 * mask and gateway are parsed in the constructor and written as child elements.
 */
using System;
using System.Xml;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Ippnio1;
using System.Net;
using BelneVel.Dtms.Profinet.Xml.Interfaces;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;

namespace BelneVel.Dtms.Profinet.Xml.Ippnio2
{
    using Network = BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema.Network;

    public class DeviceParameter : IDeviceParameter
    {
        public DeviceParameter()
        {
        }

        public DeviceParameter([NotNull] Identification identification, [NotNull]Network network)
        {
            if (identification == null) throw new ArgumentNullException(nameof(identification));
            if (network == null) throw new ArgumentNullException(nameof(network));
            DeviceInstance = identification.localIndex;
            // In an unchecked context these casts keep only the low 16 bits; for example, an ID of
            // 0x12345 is written as 0x2345.
            DeviceId = (ushort) identification.fdt_deviceTypeId;
            VendorId = (ushort) identification.fdt_manufacturerId;
            // Lower-cased with the invariant culture, so the name, and the StatNLen computed from
            // it, do not depend on the machine's locale.
            StationName = network.nameOfStation.ToLowerInvariant();

            // IPAddress.Parse throws FormatException on malformed text, so a bad address stops
            // construction here instead of failing during writing.
            IP = IPAddress.Parse(network.ipAddress);
            Mask = IPAddress.Parse(network.ipSubnetMask);
            Gateway = IPAddress.Parse(network.ipDefaultGateway);
            // Always false from this constructor, so IPovDNS is written as false.
            DynamicIP = false;
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("DevPara");
            SerializerHelper.WriteAttribute(writer, "DevID", DeviceId);
            SerializerHelper.WriteAttribute(writer, "VndID", VendorId);
            SerializerHelper.WriteAttribute(writer, "DevIns", DeviceInstance);
            // StatNLen is the character count of StationName, e.g. 6 for "device". All attributes
            // are written before the address elements, as XmlWriter requires.
            SerializerHelper.WriteAttribute(writer, "StatNLen", StationName.Length);
            SerializerHelper.WriteAttribute(writer, "StatN", StationName);
            IppnioHelper.WriteBoolAttribute(writer, "IPovDNS", DynamicIP);

            IppnioHelper.WriteIpElement(writer, nameof(IP), IP);
            IppnioHelper.WriteIpElement(writer, nameof(Mask), Mask);
            IppnioHelper.WriteIpElement(writer, "Gate", Gateway);
            writer.WriteEndElement();
        }

        [PublicAPI]
        public ushort DeviceId { get; set; }
        [PublicAPI]
        public ushort DeviceInstance { get; set; }
        [PublicAPI]
        public bool DynamicIP { get; set; }
        [PublicAPI]
        [NotNull]
        public IPAddress Gateway { get; set; }
        [PublicAPI]
        [NotNull]
        public IPAddress IP { get; set; }
        [PublicAPI]
        [NotNull]
        public IPAddress Mask { get; set; }
        [PublicAPI]
        [NotNull]
        public string StationName { get; set; }
        [PublicAPI]
        public ushort VendorId { get; set; }
    }
}
