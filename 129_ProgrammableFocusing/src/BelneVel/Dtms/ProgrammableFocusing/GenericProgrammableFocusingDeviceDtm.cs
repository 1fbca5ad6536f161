/*
 * Reads a .kdml device description stream into a KdmlProfile and turns it into a device DTM for a
 * programmable focusing device. LoadDeviceDescriptions parses a file and offers one
 * DeviceDescription for it. Load parses the stream again and builds one IO channel per signal
 * listed in the profile. Both methods store the parsed profile in DeviceInformation, and
 * CreateIoChannels reads from that property, so the profile must be stored before channels are
 * built. The communication members either report no connection or throw NotSupportedException.
 * Identification data is a fixed template that holds only labels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Base.Enums;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.DTMDeviceTypeIdentSchema;
using BelneVel.Dtms.Common.Xml.DTMIdentSchema;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTProgrammableFocusingChannelParameterSchema;
using BelneVel.Dtms.Common.Xml.Kdml;

namespace BelneVel.Dtms.ProgrammableFocusing
{
    /// <summary>
    /// The DTM for a programmable focusing device.
    /// </summary>
    [ComVisible(true)]
    [Guid("F19BD031-3BD6-4f59-ADAA-2004B20ECD3A")]
    [Resources(typeof(Resources.ProgrammableFocusingDtmResources))]
    [DeviceDescriptionFilenamePattern("^.*\\.kdml$", "LANDALIA Device Description File", "*.kdml")]
    [DeviceDescriptionPath("PFO")]
    [BusProtocol(BusProtocols.ProgrammableFocusing)]
    public class GenericProgrammableFocusingDeviceDtm : GenericDeviceDtmBase
    {
        /// <summary>
        /// Always reports true without checking any state.
        /// </summary>
        public override bool CanDisconnect
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The getter builds a new, empty UserDefinedBus on every read, and the setter discards its
        /// value, so an assignment has no effect.
        /// </summary>
        public override UserDefinedBus UserDefinedBus
        {
            get
            {
                return new UserDefinedBus()
                {
                };
            }
            set
            {
            }
        }
        /// <summary>
        /// Holds the profile parsed by the most recent call to Load or LoadDeviceDescriptions. It
        /// is null until one of them runs, and CreateIoChannels dereferences it without a check.
        /// </summary>
        internal KdmlProfile DeviceInformation { get; private set; } = null;

        /// <summary> Returns false, since there is no communication with a programmable focusing device. </summary>
        public override bool Connected(IXmlSerializable fieldbusFrame)
        {
            return false;
        }

        /// <summary> throws a NotSupportedException, since there is no communication with a programmable focusing device. </summary>
        public override IXmlSerializable CreateConnectRequest()
        {
            throw new NotSupportedException();
        }

        /// <summary> throws a NotSupportedException, since there is no communication with a programmable focusing device. </summary>
        public override IXmlSerializable CreateDisconnectRequest()
        {
            throw new NotSupportedException();
        }

        /// <summary> throws a NotSupportedException, since there is no communication with a programmable focusing device. </summary>
        public override bool Disconnected(IXmlSerializable fieldbusFrame)
        {
            throw new NotSupportedException();
        }

        /// <summary> throws a NotSupportedException, since there is no communication with a programmable focusing device. </summary>
        public override IXmlSerializable ParseFieldbusFrame(string fieldbusFrame)
        {
            throw new NotSupportedException();
        }

        /// <summary> Returns the device description file path. </summary>
        protected override string GetDeviceDescriptionPath(DeviceDescription device)
        {
            // Returns the path that LoadDeviceDescriptions stored in DeviceDescriptionFile, that
            // is, the path of the .kdml file the description came from.
            return device.DeviceDescriptionFile;
        }

        /// <summary> Returns the device information. </summary>
        protected override IXmlSerializable GetDeviceIdentificationInformation(DeviceDescription description, Guid busProtocolId)
        {
            // Builds a new object on each call and ignores both arguments, so every device gets
            // the same single identification entry. Each field carries only its protocol-specific
            // label and no value.
            var rslt = new DTMDeviceTypeIdentRoot()
            {
                DeviceIdentifications = new DeviceIdentification[]
                {
                    new DeviceIdentification
                    {
                        IdBusProtocol = new IdBusProtocol
                        {
                            ident_protocolSpecificName = "Bus Protocol",
                        },
                        IdBusProtocolVersion = new IdBusProtocolVersion
                        {
                            ident_protocolSpecificName = "Protocol Version",
                        },
                        IdHardwareRevision = new IdHardwareRevision
                        {
                            ident_protocolSpecificName = "Hardware Revision",
                        },
                        IdManufacturer = new IdManufacturer
                        {
                            ident_protocolSpecificName = "Manufacturer",
                        },
                        IdSoftwareRevision = new IdSoftwareRevision
                        {
                            ident_protocolSpecificName = "Software Revision",
                        },
                        IdTypeID = new IdTypeID
                        {
                            ident_protocolSpecificName = "Product Code",
                        },
                        ident_idDTMSupportLevel = idDTMSupportLevel.specificSupport
                    },
                },
            };
            return rslt;
        }

        /// <summary>
        /// There are no parameters to prepare here, so this always reports success.
        /// </summary>
        protected override bool InitializeParameters(DeviceDescription description)
        {
            return true;
        }

        /// <summary>
        /// Parses the stream, runs CreateImplicitData on the result, stores it and then builds the
        /// channels. Parsing is the same as in LoadDeviceDescriptions, but only this method creates
        /// channels.
        /// </summary>
        protected override bool Load(Stream stream, DeviceDescription device)
        {
            var deviceInformation = SerializerHelper.Deserialize<KdmlProfile>(stream);
            deviceInformation.CreateImplicitData();
            DeviceInformation = deviceInformation;
            // Must come after DeviceInformation is assigned, because CreateIoChannels enumerates
            // DeviceInformation.Device.IOChannels.
            CreateIoChannels();
            // Force update to clients.
            ParameterChanged.Notify();
            // Success is reported unconditionally once the steps above have finished.
            return true;
        }

        /// <summary>
        /// Create the final device descriptions
        /// </summary>
        protected override IEnumerable<DeviceDescription> LoadDeviceDescriptions(Stream stream, string path)
        {
            // Besides building the description list, this replaces DeviceInformation as a side
            // effect.
            var deviceInformation = SerializerHelper.Deserialize<KdmlProfile>(stream);
            deviceInformation.CreateImplicitData();
            DeviceInformation = deviceInformation;

            var device = deviceInformation.Device;
            var devices = new List<DeviceDescription>();
            // Produces exactly one description per file. Type, sub-type and manufacturer ids are
            // all fixed at 0, DtmSpecificData is null and Variants is empty. The path stored in
            // DeviceDescriptionFile is what GetDeviceDescriptionPath returns later.
            devices.Add(new DeviceDescription
            {
                BusProtocols = new[] { new BusProtocol(BusProtocols.ProgrammableFocusing, ChannelTypes.Required) },
                Date = device.Date,
                DeviceIcon = LoadIcon(device.Icon),
                DeviceIconName = device.Icon,
                DeviceTypeId = 0,
                DeviceDescriptionFile = path,
                DtmSpecificData = null,
                ManufacturerId = 0,
                Name = device.Name,
                SubDeviceTypeId = 0,
                Vendor = device.Vendor,
                Version = device.Version,
                Variants = new Dictionary<string, string>()
            });
            return devices;
        }

        /// <summary>
        /// Maps the description's data type to the FDT schema enum of the same name. Any value
        /// without a case of its own falls through to iecDataType.Unknown.
        /// </summary>
        private static iecDataType GetDataType(IecDataType dataType)
        {
            switch (dataType)
            {
                case IecDataType.BOOL: return iecDataType.BOOL;
                case IecDataType.BYTE: return iecDataType.BYTE;
                case IecDataType.DINT: return iecDataType.DINT;
                case IecDataType.DWORD: return iecDataType.DWORD;
                case IecDataType.INT: return iecDataType.INT;
                case IecDataType.REAL: return iecDataType.REAL;
                case IecDataType.SINT: return iecDataType.SINT;
                case IecDataType.STRING: return iecDataType.STRING;
                case IecDataType.UDINT: return iecDataType.UDINT;
                case IecDataType.UINT: return iecDataType.UINT;
                case IecDataType.USINT: return iecDataType.USINT;
                case IecDataType.WORD: return iecDataType.WORD;
                case IecDataType.WSTRING: return iecDataType.WSTRING;
                case IecDataType.DATEANDTIME: return iecDataType.DATEANDTIME;
                case IecDataType.TIME: return iecDataType.TIME;
                case IecDataType.TIMEOFDAY: return iecDataType.TIMEOFDAY;
                case IecDataType.DATE: return iecDataType.DATE;
                default: return iecDataType.Unknown;
            }
        }

        /// <summary>
        /// Only Input and Output have a mapping; every other direction becomes signalType.Unknown.
        /// </summary>
        private static signalType GetSignalType(Direction direction)
        {
            switch (direction)
            {
                case Direction.Input: return signalType.input;
                case Direction.Output: return signalType.output;
                default: return signalType.Unknown;
            }
        }

        /// <summary>
        /// Notifications are suspended so that creating and initializing the channels does not
        /// notify for each one. They are resumed once after the loop.
        /// </summary>
        private void CreateIoChannels()
        {
            SuspendNotifications();
            foreach (var channelSignal in DeviceInformation.Device.IOChannels)
            {
                // Creates one channel per IO signal and names it after the signal. The cast relies
                // on CreateChannel returning an instance of the requested type.
                var channel = ((ProgrammableFocusingIOChannel)Channels.CreateChannel(typeof(ProgrammableFocusingIOChannel), channelSignal.Name));
                // The bit position is ByteOffset * 8 + BitOffset, so byte offset 2 with bit offset
                // 3 gives bit 19. The device vendor is written into every channel's version
                // information.
                channel.Initialize(
                    DeviceInformation.Device.Vendor,
                    channelSignal.Name,
                    GetSignalType(channelSignal.Direction),
                    GetDataType(channelSignal.DataType),
                    channelSignal.ByteOffset * 8 + channelSignal.BitOffset,
                    channelSignal.BitLength);
            }
            // Called once, after all channels exist, so that clients see the complete channel set.
            ResumeNotifications();
        }
    }
}
