namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    using System;
    using System.Net;
    using BelneVel.Dtms.Common;
    using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
    using BelneVel.Dtms.Profinet.Xml.Interfaces;

    /// <summary>
    /// Represents the DeviceParameter element.
    /// </summary>
    public class DeviceParameter : IDeviceParameter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceParameter"/> class.
        /// </summary>
        public DeviceParameter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceParameter"/> class.
        /// </summary>
        /// <param name="identification">the identification element, containing the information about the IO device.</param>
        /// <param name="network">The network element, containing the information to access the IO device via Profinet.</param>
        public DeviceParameter(Identification identification, Network network)
        {
            if (identification == null)
            {
                // Both arguments are dereferenced right away, so null is rejected here and not
                // allowed to surface later as a NullReferenceException.
                throw new ArgumentNullException(nameof(identification));
            }

            if (network == null)
            {
                throw new ArgumentNullException(nameof(network));
            }

            this.DeviceInstance = identification.localIndex;
            // The identifiers are narrowed to ushort by an unchecked cast. Values above 65535 wrap
            // around silently, so 65536 becomes 0.
            this.DeviceId = (ushort)identification.fdt_deviceTypeId;
            this.VendorId = (ushort)identification.fdt_manufacturerId;
            // The station name is lowercased with invariant culture, so the output does not depend
            // on the current locale. A null nameOfStation throws.
            this.StationName = network.nameOfStation.ToLowerInvariant();
            // IPAddress.Parse throws FormatException on malformed text and ArgumentNullException
            // on null. Any one bad address stops construction.
            this.IP = IPAddress.Parse(network.ipAddress);
            this.Mask = IPAddress.Parse(network.ipSubnetMask);
            this.Gateway = IPAddress.Parse(network.ipDefaultGateway);
            this.Station = new Station { ExCRC = ExCRC.Excclude };
            this.DeviceName = new DevName { ExCRC = ExCRC.Excclude };
            this.ModEquId = new ModEquId { ExCRC = ExCRC.Excclude };
            this.FdcmlFile = string.Empty;
            this.CeId = string.Empty;
            // Dynamic IP is always false for instances built from network data.
            this.DynamicIP = false;
        }

        /// <summary>
        /// Gets or sets the CEID.
        /// </summary>
        public string CeId { get; set; }

        /// <summary>
        /// Gets or sets the DeviceId.
        /// </summary>
        public ushort DeviceId { get; set; }

        /// <summary>
        /// Gets or sets the DeviceInstance.
        /// </summary>
        public ushort DeviceInstance { get; set; }

        /// <summary>
        /// Gets or sets the DeviceName.
        /// </summary>
        public DevName DeviceName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether dynamic IP assignment over the network is supported. Currently always false.
        /// </summary>
        public bool DynamicIP { get; set; }

        /// <summary>
        /// Gets or sets the filename of the FDCML file.
        /// </summary>
        public string FdcmlFile { get; set; }

        /// <summary>
        /// Gets or sets the Gateway.
        /// </summary>
        public IPAddress Gateway { get; set; }

        /// <summary>
        /// Gets or sets the IP address.
        /// </summary>
        public IPAddress IP { get; set; }

        /// <summary>
        /// Gets or sets the Network mask.
        /// </summary>
        public IPAddress Mask { get; set; }

        /// <summary>
        /// Gets or sets the ModuleEquId.
        /// </summary>
        public ModEquId ModEquId { get; set; }

        /// <summary>
        /// Gets or sets the Station.
        /// </summary>
        public Station Station { get; set; }

        /// <summary>
        /// Gets or sets the StationName.
        /// </summary>
        public string StationName { get; set; }

        /// <summary>
        /// Gets or sets the VendorId.
        /// </summary>
        public ushort VendorId { get; set; }

        /// <summary>
        /// Generates an Xml tag for writing in a Xml Serializing file stream.
        /// </summary>
        /// <param name="writer">The stream writer for the Xml file</param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("DevPara");
            writer.WriteAttribute("DevID", this.DeviceId);
            writer.WriteAttribute("VndID", this.VendorId);
            writer.WriteAttribute("DevIns", this.DeviceInstance);
            // StatNLen is the number of UTF-16 characters in the name, not the number of bytes, so
            // it only equals the byte length for ASCII names.
            writer.WriteAttribute("StatNLen", this.StationName.Length);
            writer.WriteAttribute("StatN", this.StationName);
            writer.WriteBoolAttribute("IPovDNS", this.DynamicIP);
            // WriteIpElement reads exactly four bytes. An IPv6 address would have only its first
            // four bytes written, and a null address throws.
            writer.WriteIpElement("IP", this.IP);
            writer.WriteIpElement("Mask", this.Mask);
            writer.WriteIpElement("Gate", this.Gateway);
            this.Station.WriteXml(writer);
            this.DeviceName.WriteXml(writer);
            this.ModEquId.WriteXml(writer);
            writer.WriteElement("FDCMLFile", this.FdcmlFile);
            writer.WriteElement("CEId", this.CeId);
            writer.WriteEndElement();
        }
    }
}
