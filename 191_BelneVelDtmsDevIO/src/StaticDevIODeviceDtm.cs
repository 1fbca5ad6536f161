/*
 * A DTM for a proxy device whose IO layout is set by three parameters rather than a description
 * file: input size, output size and whether each byte is split into single-bit channels. Changing
 * any of them rebuilds the whole channel list through Extensions.CreateIoChannels while parameter
 * access is held. Connection handling matches GenericDevIODeviceDtm: the reference from the
 * connect response is stored and sent back in the disconnect request.
 */
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.Common.Xml.DTMDeviceTypeIdentSchema;
using BelneVel.Dtms.Common.Xml.DTMIdentSchema;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTDevIOChannelParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTDevIOCommunicationSchema;
using BelneVel.Dtms.DevIO.Resources;
using BelneVel.Dtms.DevIO.UserInterface;
using BelneVel.Dtms.DevIO.UserInterface.DevIOView;
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace BelneVel.Dtms.DevIO
{
    [DeviceDescriptionPath("DevIO")]
    [Resources(typeof(DevIODtmResources))]
    [DeveloperUseOnly]
    [FunctionReference(typeof(DevIODeviceSettings))]
    [BusProtocol(BusProtocols.DevIO)]
    [FunctionReference(typeof(DevIOIOView))]
    [Guid("25FBD335-B99D-4B9D-AB86-5465FADA80BB")]
    [SupportsDevice("LANDALIA Development IO Proxy")]
    [ComVisible(true)]
    public class StaticDevIODeviceDtm : DeviceDtmBase
    {
        /// <summary>
        /// Input size in bytes; with UseAsBits each byte becomes eight BOOL channels.
        /// </summary>
        private ushort inputSize;

        private ushort outputSize;

        /// <summary>
        /// When set, channels are one-bit BOOL; otherwise one-byte BYTE.
        /// </summary>
        private bool useAsBits;

        private Guid CommunicationReference { get; set; }

        [DtmVariable]
        public ushort InputSize
        {
            get
            {
                return inputSize;
            }
            // Only a changed value triggers work. Parameter access is taken before the field
            // changes and released with parametersHaveChanged once the channels are rebuilt, so
            // the channel list stays in step with the sizes. Example: InputSize 2 and OutputSize 1
            // without bits gives inputs at bits 0 and 8 and the output at bit 16.
            set
            {
                if (inputSize != value)
                {
                    this.WaitForParameterAccess();
                    inputSize = value;
                    this.CreateIoChannels();
                    this.ReleaseParameterAccess(parametersHaveChanged: true);
                }
            }
        }

        [DtmVariable]
        public ushort OutputSize
        {
            get
            {
                return outputSize;
            }
            // Same sequence as InputSize; outputs are laid out after all input channels, so a
            // change here leaves input addresses where they were.
            set
            {
                if (outputSize != value)
                {
                    this.WaitForParameterAccess();
                    outputSize = value;
                    this.CreateIoChannels();
                    this.ReleaseParameterAccess(parametersHaveChanged: true);
                }
            }
        }

        [DtmVariable]
        public bool UseAsBits
        {
            get
            {
                return useAsBits;
            }
            // Toggling multiplies or divides the channel count by eight: InputSize 1 yields one
            // BYTE channel or eight BOOL channels.
            set
            {
                if (useAsBits != value)
                {
                    this.WaitForParameterAccess();
                    useAsBits = value;
                    this.CreateIoChannels();
                    this.ReleaseParameterAccess(parametersHaveChanged: true);
                }
            }
        }

        /// <summary>
        /// Returns one identification entry with generic support level whose fields hold only
        /// protocol-specific labels, no actual values.
        /// </summary>
        protected override IXmlSerializable GetDeviceIdentificationInformation(DeviceDescription description, Guid busProtocolId)
        {
            DTMDeviceTypeIdentRoot dTMDeviceTypeIdentRoot = new DTMDeviceTypeIdentRoot();
            dTMDeviceTypeIdentRoot.DeviceIdentifications = new DeviceIdentification[1]
            {
                new DeviceIdentification
                {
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
                    ident_idDTMSupportLevel = idDTMSupportLevel.genericSupport
                }
            };
            return dTMDeviceTypeIdentRoot;
        }

        /// <summary>
        /// Expects an FDTDevIOCommunicationRoot with a ConnectResponse; returns true when it has no
        /// communication error and stores its reference either way.
        /// </summary>
        public override bool Connected(IXmlSerializable fieldbusFrame)
        {
            FDTDevIOCommunicationRoot fDTDevIOCommunicationRoot = (FDTDevIOCommunicationRoot)(object)fieldbusFrame;
            ConnectResponse connectResponse = fDTDevIOCommunicationRoot.ConnectResponse;
            bool result = connectResponse.fdt_CommunicationError == null;
            CommunicationReference = connectResponse.communicationReference;
            return result;
        }

        /// <summary>
        /// Reports success without looking at the frame.
        /// </summary>
        public override bool Disconnected(IXmlSerializable fieldbusFrame)
        {
            return true;
        }

        public override IXmlSerializable CreateConnectRequest()
        {
            FDTDevIOCommunicationRoot fDTDevIOCommunicationRoot = new FDTDevIOCommunicationRoot();
            fDTDevIOCommunicationRoot.ConnectRequest = new ConnectRequest
            {
                fdt_systemTag = base.SystemTag
            };
            return fDTDevIOCommunicationRoot;
        }

        /// <summary>
        /// Parses the string into an FDTDevIOCommunicationRoot, the type Connected casts to.
        /// </summary>
        public override IXmlSerializable ParseFieldbusFrame(string fieldbusFrame)
        {
            return FDTDevIOCommunicationRoot.Parse(fieldbusFrame);
        }

        /// <summary>
        /// Sends back the reference stored by the most recent Connected call.
        /// </summary>
        public override IXmlSerializable CreateDisconnectRequest()
        {
            FDTDevIOCommunicationRoot fDTDevIOCommunicationRoot = new FDTDevIOCommunicationRoot();
            fDTDevIOCommunicationRoot.DisconnectRequest = new DisconnectRequest
            {
                communicationReference = CommunicationReference
            };
            return fDTDevIOCommunicationRoot;
        }

        public override bool CanDisconnect => true;

        public override UserDefinedBus UserDefinedBus
        {
            // Returns null on every read; assigned values are discarded.
            get
            {
                return null;
            }
            set
            {
            }
        }
    }
}
