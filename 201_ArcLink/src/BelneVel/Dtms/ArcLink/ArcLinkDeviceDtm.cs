using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using BelneVel.Dtms.ArcLink.Resources;
using BelneVel.Dtms.ArcLink.UserInterface;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Base.Enums;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.FDTArcLinkChannelParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Common.Xml.DTMDeviceTypeIdentSchema;
using BelneVel.Dtms.Common.Xml.DTMIdentSchema;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;

namespace BelneVel.Dtms.ArcLink
{
    /// <summary>
    /// Base implementation for slave devices running on an ArcLink bus.
    /// </summary>
    [ComVisible(true)]
    [Guid("80D83D44-D7F4-4405-B3E9-8042ACD23F4D")]
    [BusProtocol(BusProtocols.ArcLink)]  // Nur Arclink
    [FunctionReference(typeof(ArcLinkDeviceSettings))]
    [Resources(typeof(ArcLinkResources))]
    public class ArcLinkDeviceDtm : DeviceDtmBase
    {
        /// <summary>
        /// Null until the DeviceList setter or InternalInitialize runs; the DeviceList getter
        /// throws while it is null.
        /// </summary>
        private DeviceList _deviceList;

        /// <summary>
        /// Inform the FDT framework that we can properly disconnect from a bus and
        /// connect to the same bus again. If this flag is set to false the corresponding UI elements 
        /// will be disabled. However, the framework will call Disconnect/Connect before and after
        /// operations that require that the DTM is disconnected such as firmware updates.
        /// </summary>
        public override bool CanDisconnect
        {
            get { return true; }
        }

        /// <inheritdoc />
        public override UserDefinedBus UserDefinedBus
        {
            // Each get builds a new UserDefinedBus wrapper around the same DeviceList, so changes
            // made through the returned Network reach this DTM.
            get { return new UserDefinedBus() { pnio_DeviceList = this.DeviceList }; }
            // The setter runs the DeviceList validation, so a bus whose device list has no Network
            // is rejected with ArgumentException.
            set { this.DeviceList = value.pnio_DeviceList; }
        }

        /// <summary>
        /// Get/set the device list of the DTM.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown on getter access when the device list has not
        /// been initialized using the DeviceList setter.</exception>
        /// <exception cref="ArgumentException">Thrown if an invalid device list node is used for
        /// initialization of the DeviceList setter.</exception>
        internal DeviceList DeviceList
        {
            get
            {
                if (_deviceList == null)
                {
                    throw new InvalidOperationException();
                }

                return _deviceList;
            }
            set
            {
                // A null value throws NullReferenceException here, not ArgumentException.
                if (value.Network == null)
                {
                    throw new ArgumentException();
                }

                // The swap happens while parameter access is held, so readers never see a
                // half-replaced list; the true passed to the release presumably marks the
                // parameters as changed.
                WaitForParameterAccess();

                _deviceList = value;

                ReleaseParameterAccess(true);
            }
        }

        /// <inheritdoc />
        public override bool Connected(IXmlSerializable fieldbusFrame)
        {
            // Immer false
            return false;
        }

        /// <inheritdoc />
        public override IXmlSerializable CreateConnectRequest()
        {
            // Connect and disconnect frames are never built, because this device only exists in a
            // channel that cannot connect.
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        public override IXmlSerializable CreateDisconnectRequest()
        {
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        public override bool Disconnected(IXmlSerializable fieldbusFrame)
        {
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        public override IXmlSerializable ParseFieldbusFrame(string fieldbusFrame)
        {
            // No fieldbus frames are exchanged, so there is nothing to parse.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the device descriptions.
        /// </summary>
        /// <returns>IEnumerable&lt;DeviceDescription&gt;.</returns>
        internal IEnumerable<DeviceDescription> GetDeviceDescriptions()
        {
            var deviceDescriptions = new List<DeviceDescription>();

            // One protocol entry is shared by the description and the icon lookup, so both always
            // refer to the same protocol.
            var busProtocols = new[] { new BusProtocol(BusProtocols.ArcLink, ChannelTypes.Required) };

            deviceDescriptions.Add(
                new DeviceDescription
                {
                    BusProtocols = busProtocols,
                    Date = this.AssemblyDate,
                    DeviceDescriptionFile = null,
                    DeviceIcon = DtmIconFactory.GetDtmIcon(busProtocols),
                    DeviceTypeId = 0,
                    DtmSpecificData = null,
                    ManufacturerId = 0,
                    Name = "ArcLink XT Device",
                    SubDeviceTypeId = 0u,
                    Variants = null,
                    Vendor = this.AssemblyCompany,
                    Version = this.AssemblyVersion
                });

            // Wrapped read-only so callers cannot add or remove entries from the list of supported
            // devices.
            return new System.Collections.ObjectModel.ReadOnlyCollection<DeviceDescription>(deviceDescriptions);
        }

        /// <summary>
        /// Initializes the DTM.
        /// </summary>
        /// <returns>True if successful.</returns>
        internal bool InternalInitialize()
        {
            // Get/create device list
            Network network;
            if (_deviceList == null)
            {
                network = new Network
                {
                    ipDefaultGateway = IPAddress.Any.ToString(),
                    ipAddress = IPAddress.Any.ToString(),
                    dynIpAddress = false,
                    extAddrSupported = false,
                    macAddress = Extensions.EmptyAddress.ToString(),
                    nameOfStation = "4243",
                    ipSubnetMask = @"255.255.0.0"
                };
            }
            else
            {
                // On a repeat run the existing Network is kept, so user settings survive while the
                // list object itself is replaced.
                network = _deviceList.Network;
            }

            // The field is set directly, not through the DeviceList setter, so no parameter lock
            // is taken and no change is reported here.
            _deviceList = new DeviceList
            {
                Network = network
            };

            // Create the process data channels
            CreateIOChannels();
            // Always succeeds once base initialization has passed.
            return true;
        }

        /// <summary>
        /// Gets the device identification information.
        /// </summary>
        /// <param name="description">The device description.</param>
        /// <param name="busProtocolId">The bus protocol identifier.</param>
        /// <returns>IXmlSerializable.</returns>
        protected override IXmlSerializable GetDeviceIdentificationInformation(
            DeviceDescription description,
            Guid busProtocolId)
        {
            var ident = new DTMDeviceTypeIdentRoot();

            ident.DeviceIdentifications = new[]
            {
                new DeviceIdentification
                {
                    // Every ident field only carries a display label; no real identification
                    // values are provided.
                    IdBusProtocol = new IdBusProtocol
                    {
                        ident_protocolSpecificName = "Bus Protocol"
                    },
                    IdBusProtocolVersion = new IdBusProtocolVersion
                    {
                        ident_protocolSpecificName = "Protocol Version"
                    },
                    IdHardwareRevision = new IdHardwareRevision
                    {
                        ident_protocolSpecificName = "Hardware Revision"
                    },
                    IdManufacturer = new IdManufacturer
                    {
                        ident_protocolSpecificName = "Manufacturer"
                    },
                    IdSoftwareRevision = new IdSoftwareRevision
                    {
                        ident_protocolSpecificName = "Software Revision"
                    },
                    IdTypeID = new IdTypeID
                    {
                        ident_protocolSpecificName = "Product Code"
                    },
                    ident_idDTMSupportLevel = idDTMSupportLevel.specificSupport
                }
            };

            return ident;
        }

        /// <inheritdoc />
        protected override IEnumerable<DeviceDescription> GetSupportedDevices()
        {
            return GetDeviceDescriptions();
        }

        /// <inheritdoc />
        protected override bool Initialize(DeviceDescription deviceDescription)
        {
            // Base initialization must succeed first; on failure, the device list and channels are
            // never created.
            if (!base.Initialize(deviceDescription))
            {
                return false;
            }

            return InternalInitialize();
        }

        /// <inheritdoc />
        protected override bool SetParameters(string parameterPath, string fdtXmlDocument)
        {
            // Zuerst die Base-Methode aufrufen, um die Parameter zu setzen
            var result = base.SetParameters(parameterPath, fdtXmlDocument);
            
            // Returns the base result unchanged; no ArcLink-specific handling is done after the
            // base call.
            return result;
        }

        /// <summary>
        /// Creates the ArcLinkIOChannel channels.
        /// </summary>
       private void CreateIOChannels()
{
    // Suspend notifications
    SuspendNotifications();
    
    // ArcLink XT hat Inputs und Outputs, KEINE Diagnostics oder PQIs
    var inputsChannel = (ArcLinkIOChannel)Channels.CreateChannel(
        typeof(ArcLinkIOChannel),
        "INPUTS",  // FDT-spezifische ID
        ArcLinkResources.InputsChannelDisplayName);
        
    // Inputs take bits 0..255 (0x100 = 256 bits).
    inputsChannel.Initialize(
        AssemblyCompany,  // vendor
        inputsChannel.Id,  // id
        signalType.input,  // INPUT data
        iecDataType.UNKNOWN_1,
        0,                 // bitPosition
        0x100);            // bitLength 256
    
    // The order of the two CreateChannel calls decides the channel order, and notifications stay
    // suspended until both channels exist.
    var outputsChannel = (ArcLinkIOChannel)Channels.CreateChannel(
        typeof(ArcLinkIOChannel),
        "OUTPUTS",  // FDT-spezifische ID
        ArcLinkResources.OutputsChannelDisplayName);
        
    // Outputs start at bit 0x100 (256) and take the next 256 bits, 256..511, so they do not
    // overlap the inputs.
    outputsChannel.Initialize(
        AssemblyCompany,   // vendor
        outputsChannel.Id, // id
        signalType.output, // OUTPUT data
        iecDataType.UNKNOWN_1,
        0x100,             // bitPosition
        0x100);            // bitLength
            
    // Resume notifications
    ResumeNotifications();
}
    }
}
