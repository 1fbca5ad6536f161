/*
 * Describes one device's identity and network settings for XML. It holds device and vendor IDs,
 * the instance, the station name, the IPovDNS flag, and the IP, mask and gateway as DeviceIP
 * elements. It also carries the same CRC-excludable and string elements that ControllerParameters
 * carries. Only StationNameLength is computed; everything else is stored as given.
 */
using System;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public class DeviceParameter
    {
        /// <summary>
        /// Auto-implemented, unlike its neighbours, and typed Int16, so IDs above 32767 do not fit.
        /// </summary>
        [XmlAttribute("DevID")]
        public Int16 DeviceId { get; set; }

        [XmlAttribute("VndID")]
        public String VendorId
        {
            get { return vendorId; }
            set { vendorId = value; }
        }

        [XmlAttribute("DevIns")]
        public int DeviceInstance
        {
            get { return deviceInstance; }
            set { deviceInstance = value; }
        }

        [XmlAttribute("StatNLen")]
        public int StationNameLength
        {
            // Derived on every read, so StationName must be non-null whenever the object is
            // serialized; "station-1" gives 9.
            get { return StationName.Length; }
            // Discards the incoming value, so a StatNLen read from XML never overrides the actual
            // length of StatN.
            set { }
        }

        [XmlAttribute("StatN")]
        public String StationName
        {
            get { return stationName; }
            set { stationName = value; }
        }

        [XmlAttribute("IPovDNS")]
        public Boolean DynamicIp
        {
            get { return dynamicIp; }
            set { dynamicIp = value; }
        }

        /// <summary>
        /// IP, Mask and Gate are independent DeviceIP objects, and nothing checks that they are
        /// consistent with one another.
        /// </summary>
        [XmlElement("IP")]
        public DeviceIP Address
        {
            get { return address; }
            set { address = value; }
        }

        /// <summary>
        /// With no explicit name given, the element is written as Mask.
        /// </summary>
        [XmlElement]
        public DeviceIP Mask
        {
            get { return mask; }
            set { mask = value; }
        }

        [XmlElement("Gate")]
        public DeviceIP Gateway
        {
            get { return gateway; }
            set { gateway = value; }
        }

        [XmlElement]
        public ExcludableFromCrc Station
        {
            get { return station; }
            set { station = value; }
        }

        [XmlElement("DevName")]
        public ExcludableFromCrc DeviceName
        {
            get { return deviceName; }
            set { deviceName = value; }
        }

        [XmlElement("ModEquId")]
        public ExcludableFromCrc ModuleEquId
        {
            get { return moduleEquId; }
            set { moduleEquId = value; }
        }

        [XmlElement("FDCMLFile")]
        public String FdcmlFileName
        {
            get { return fdcmlFileName; }
            set { fdcmlFileName = value; }
        }

        [XmlElement("CEId")]
        public String CeId
        {
            get { return ceId; }
            set { ceId = value; }
        }

        private String stationName;
        private String vendorId;
        private Boolean dynamicIp;
        private ExcludableFromCrc station;
        private ExcludableFromCrc deviceName;
        private ExcludableFromCrc moduleEquId;
        private DeviceIP address;
        private DeviceIP gateway;
        private DeviceIP mask;
        private String fdcmlFileName;
        private int deviceInstance;
        private String ceId;
    }
}
