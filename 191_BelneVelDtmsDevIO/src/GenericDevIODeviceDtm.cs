/*
 * A DTM for generic DevIO devices whose IO layout comes from a KDML device description file.
 * LoadDeviceDescriptions and Load both deserialize the file into DeviceInformation and fill in
 * implicit bit lengths and calibration factors; Load then builds one DevIO channel per described
 * IO channel and raises ParameterChanged. Connection handling exchanges FDTDevIOCommunicationRoot
 * frames: the reference received in the connect response is kept and sent back in the disconnect
 * request, so Connected must run before CreateDisconnectRequest for the reference to match.
 */
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Base.Enums;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.Common.Xml.DTMDeviceTypeIdentSchema;
using BelneVel.Dtms.Common.Xml.DTMIdentSchema;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTDevIOChannelParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTDevIOCommunicationSchema;
using BelneVel.Dtms.Common.Xml.Kdml;
using BelneVel.Dtms.DevIO.Resources;
using BelneVel.Dtms.DevIO.UserInterface.DevIOView;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace BelneVel.Dtms.DevIO
{
	[Resources(typeof(DevIODtmResources))]
	[DeveloperUseOnly]
	[Guid("CBB526C1-36CE-45AF-AFC7-25342BFDBAB6")]
	[DeviceDescriptionPath("DevIO")]
	[DeviceDescriptionFilenamePattern("^.*\\.kdml$", "LANDALIA Device Description File", "*.kdml")]
	[FunctionReference(typeof(DevIOIOView))]
	[BusProtocol(BusProtocols.DevIO)]
	[ComVisible(true)]
	public class GenericDevIODeviceDtm : GenericDeviceDtmBase
	{
		private Guid CommunicationReference { get; set; }

		public override bool CanDisconnect => true;

		public override UserDefinedBus UserDefinedBus
		{
			// Returns a new, empty UserDefinedBus on every read; assigned values are discarded.
			get
			{
				return new UserDefinedBus();
			}
			set
			{
			}
		}

		internal KdmlProfile DeviceInformation { get; private set; }

		/// <summary>
		/// The frame must be an FDTDevIOCommunicationRoot carrying a ConnectResponse, otherwise the
		/// cast or the property access throws. Success means the response has no communication
		/// error; the reference is stored even when an error is reported.
		/// </summary>
		public override bool Connected(IXmlSerializable fieldbusFrame)
		{
			FDTDevIOCommunicationRoot fDTDevIOCommunicationRoot = (FDTDevIOCommunicationRoot)(object)fieldbusFrame;
			ConnectResponse connectResponse = fDTDevIOCommunicationRoot.ConnectResponse;
			bool result = connectResponse.fdt_CommunicationError == null;
			CommunicationReference = connectResponse.communicationReference;
			return result;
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

		public override IXmlSerializable CreateDisconnectRequest()
		{
			FDTDevIOCommunicationRoot fDTDevIOCommunicationRoot = new FDTDevIOCommunicationRoot();
			fDTDevIOCommunicationRoot.DisconnectRequest = new DisconnectRequest
			{
				communicationReference = CommunicationReference
			};
			return fDTDevIOCommunicationRoot;
		}

		/// <summary>
		/// Reports success without inspecting the frame.
		/// </summary>
		public override bool Disconnected(IXmlSerializable fieldbusFrame)
		{
			return true;
		}

		public override IXmlSerializable ParseFieldbusFrame(string fieldbusFrame)
		{
			return FDTDevIOCommunicationRoot.Parse(fieldbusFrame);
		}

		protected override string GetDeviceDescriptionPath(DeviceDescription device)
		{
			return device.DeviceDescriptionFile;
		}

		/// <summary>
		/// Returns one identification entry with generic support level whose fields hold only
		/// protocol-specific labels.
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

		protected override bool InitializeParameters(DeviceDescription description)
		{
			return true;
		}

		/// <summary>
		/// The implicit data must be completed before CreateIoChannels, because each channel takes
		/// its BitLength and CalibrationFactor from the completed profile.
		/// </summary>
		protected override bool Load(Stream stream, DeviceDescription device)
		{
			KdmlProfile kdmlProfile2 = (DeviceInformation = SerializerHelper.Deserialize<KdmlProfile>(stream));
			KsdmlCompleter.CreateImplicitData(kdmlProfile2);
			CreateIoChannels();
			base.ParameterChanged.Notify();
			return true;
		}

		/// <summary>
		/// Produces exactly one DeviceDescription per KDML file, using the file's name, vendor,
		/// version, date and icon, and storing the given path as DeviceDescriptionFile, which
		/// GetDeviceDescriptionPath later returns. Numeric IDs are zero. As a side effect
		/// DeviceInformation is replaced by the parsed profile.
		/// </summary>
		protected override IEnumerable<DeviceDescription> LoadDeviceDescriptions(Stream stream, string path)
		{
			KdmlProfile kdmlProfile = (DeviceInformation = SerializerHelper.Deserialize<KdmlProfile>(stream));
			KsdmlCompleter.CreateImplicitData(kdmlProfile);
			Device device = kdmlProfile.Device;
			List<DeviceDescription> deviceDescriptions = new List<DeviceDescription>();
			DeviceDescription deviceDescription = new DeviceDescription();
			deviceDescription.BusProtocols = new BusProtocol[1]
			{
				new BusProtocol(BusProtocols.DevIO, ChannelTypes.Required)
			};
			deviceDescription.Date = device.Date;
			deviceDescription.DeviceIcon = base.LoadIcon(device.Icon);
			deviceDescription.DeviceIconName = device.Icon;
			deviceDescription.DeviceTypeId = 0u;
			deviceDescription.DeviceDescriptionFile = path;
			deviceDescription.DtmSpecificData = null;
			deviceDescription.ManufacturerId = 0u;
			deviceDescription.Name = device.Name;
			deviceDescription.SubDeviceTypeId = 0u;
			deviceDescription.Vendor = device.Vendor;
			deviceDescription.Version = device.Version;
			deviceDescription.Variants = new Dictionary<string, string>();
			deviceDescriptions.Add(deviceDescription);
			return deviceDescriptions;
		}

		/// <summary>
		/// Creates one DevIOIOChannel per KDML IO channel, in file order, named after the channel.
		/// The absolute bit address is ByteOffset * 8 + BitOffset, so byte 2 bit 5 gives bit 21;
		/// direction and data type pass through the Extensions mappings, so values they do not list
		/// become Unknown. Notifications are suspended until all channels exist.
		/// </summary>
		private void CreateIoChannels()
		{
			this.SuspendNotifications();
			IOChannel[] iOChannels = DeviceInformation.Device.IOChannels;
			foreach (IOChannel iOChannel in iOChannels)
			{
				DevIOIOChannel obj = (DevIOIOChannel)this.Channels.CreateChannel(typeof(DevIOIOChannel), iOChannel.Name);
				signalType signalType = iOChannel.Direction.GetSignalType();
				iecDataType dataType = iOChannel.DataType.GetIecDataType();
				obj.Initialize(DeviceInformation.Device.Vendor, iOChannel.Name, signalType, dataType, (iOChannel.ByteOffset << 3) + iOChannel.BitOffset, iOChannel.BitLength, iOChannel.CalibrationFactor);
			}

			this.ResumeNotifications();
		}
	}
}
