/*
 * A generic device DTM whose device description is an EtherCAT Network Information XML file. Each
 * such file is offered as one device named after the file. Loading a file keeps both its raw
 * bytes, which the communication DTM later hands out as its configuration file content, and the
 * deserialized EniProfile. IO channels are then rebuilt from that profile's process image. The
 * online functions are stubbed out: connecting is reported as failed, disconnecting as done, and
 * requests and frame parsing throw NotSupportedException.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Base.Enums;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.DTMDeviceTypeIdentSchema;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
using BelneVel.Dtms.Common.Xml.Eni;

namespace BelneVel.Dtms.EtherCatEni
{
    //
    // Type:
    // BelneVel.Dtms.EtherCatEni.GenericEtherCatEniDeviceDtm
    //
    // Description:
    // This class represents the EtherCat FDT/DTM-Generic-Device. 
    // 
    [DeveloperUseOnly]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("483E8864-77A0-4878-9C0E-966BD1F1CC23")]
    [System.CLSCompliant(false)]
    [BusProtocol(BusProtocols.EtherCAT)]
    [DeviceDescriptionPath("ENI")]
    [DeviceDescriptionFilenamePattern("^.*\\.xml$", "EtherCAT Network Information", "*.xml")]
    [Resources(typeof(Resources.EtherCatEniDtmResources))]
    public class GenericEtherCatEniDeviceDtm : GenericDeviceDtmBase
    {
        /// <summary>
        /// This is set by both LoadDeviceDescriptions and Load, and is read by the CreateIoChannels
        /// extension.
        /// </summary>
        internal EniProfile DeviceInformation { get; private set; }
        /// <summary>
        /// This is filled only by Load; until then it is null, and GetContentOfConfigurationFile
        /// would return that null.
        /// </summary>
        internal byte[] EniFileContent { get; private set; }

        protected override IXmlSerializable GetDeviceIdentificationInformation(DeviceDescription description, System.Guid busProtocolId)
        {
            DTMDeviceTypeIdentRoot identification;


            identification = new DTMDeviceTypeIdentRoot();

            // The array holds a single identification that carries only the label names of each
            // field and declares generic support; no identification values are set.
            identification.DeviceIdentifications = new DeviceIdentification[] {
                new DeviceIdentification()
                {
                    IdBusProtocol = new IdBusProtocol()
                    {
                        ident_protocolSpecificName = "Bus Protocol",
                    },
                    IdBusProtocolVersion = new IdBusProtocolVersion()
                    {
                        ident_protocolSpecificName = "Protocol Version",
                    },
                    IdHardwareRevision = new IdHardwareRevision()
                    {
                        ident_protocolSpecificName = "Hardware Revision",
                    },
                    IdManufacturer = new IdManufacturer()
                    {
                        ident_protocolSpecificName = "Manufacturer",
                    },
                    IdSoftwareRevision = new IdSoftwareRevision()
                    {
                        ident_protocolSpecificName = "Software Revision",
                    },
                    IdTypeID = new IdTypeID()
                    {
                        ident_protocolSpecificName = "Product Code",
                    },
                    ident_idDTMSupportLevel = BelneVel.Dtms.Common.Xml.DTMIdentSchema.idDTMSupportLevel.genericSupport,
                }
            };

            return identification;
        }

        public override bool Connected(System.Xml.Serialization.IXmlSerializable fieldbusFrame)
        {
            // Together with Disconnected returning true and CanDisconnect returning false, this
            // keeps the device permanently offline.
            return false;
        }

        public override bool Disconnected(System.Xml.Serialization.IXmlSerializable fieldbusFrame)
        {
            return true;
        }

        public override System.Xml.Serialization.IXmlSerializable CreateConnectRequest()
        {
            throw new System.NotSupportedException();
        }

        public override System.Xml.Serialization.IXmlSerializable ParseFieldbusFrame(string fieldbusFrame)
        {
            throw new System.NotSupportedException();
        }

        public override System.Xml.Serialization.IXmlSerializable CreateDisconnectRequest()
        {
            throw new System.NotSupportedException();
        }

        public override bool CanDisconnect
        {
            get
            {
                return false;
            }
        }

        public override UserDefinedBus UserDefinedBus
        {
            get
            {
                // The getter returns a new instance on every call, and the setter discards
                // whatever value it is given.
                return new UserDefinedBus();
            }

            set
            {
            }
        }

        protected override string GetDeviceDescriptionPath(DeviceDescription device)
        {
            // This returns the path that LoadDeviceDescriptions stored in DeviceDescriptionFile.
            return device.DeviceDescriptionFile;
        }

        protected override IEnumerable<DeviceDescription> LoadDeviceDescriptions(Stream stream, string path)
        {
            // Parsing the file here also replaces DeviceInformation as a side effect, before any
            // Load call has happened.
            var eni = SerializerHelper.Deserialize<Common.Xml.Eni.EniProfile>(stream);
            eni.CreateImplicitData();
            DeviceInformation = eni;            

            // The file's last write time becomes the description Date, and its name without the
            // extension becomes the device Name. For example, "Line1.xml" becomes "Line1".
            FileInfo fi = new FileInfo(path);
            var descriptions = new List<DeviceDescription>();
            descriptions.Add(new DeviceDescription()
            {
                BusProtocols = new BusProtocol[] { new BusProtocol(BusProtocols.EtherCAT, ChannelTypes.Required) },
                Date = fi.LastWriteTime,
                DeviceIcon = null,
                DeviceIconName = null,
                DeviceTypeId = 0,
                DeviceDescriptionFile = path,
                DtmSpecificData = null,
                ManufacturerId = 0,
                Name = Path.GetFileNameWithoutExtension(path),
                SubDeviceTypeId = 0,
                Vendor = "Example Vendor Ltd",
                Version = "1.0.0",
                Variants = new Dictionary<string, string>()
            });

            return descriptions;
        }

        protected override bool Load(Stream stream, DeviceDescription device)
        {
            // The whole stream is copied into a buffer sized to the stream's length, so the stream
            // must support Length.
            EniFileContent = new byte[stream.Length];
            stream.Read(EniFileContent, 0, (int)stream.Length);
            // The position is rewound so that deserialization starts from the beginning after the
            // byte copy; this requires a seekable stream.
            stream.Position = 0;
            var eni = SerializerHelper.Deserialize<EniProfile>(stream);
            eni.CreateImplicitData();
            DeviceInformation = eni;
            // The IO channels are rebuilt only after DeviceInformation has been replaced, so they
            // always reflect the ENI that was just loaded.
            this.CreateIoChannels();
            ParameterChanged.Notify();
            return true;
        }

        protected override bool InitializeParameters(DeviceDescription description)
        {
            return true;
        }
    }
}
