using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.DTMDeviceTypeIdentSchema;
using BelneVel.Dtms.Common.Xml.DTMIdentSchema;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
using BelneVel.Dtms.ProfibusCP5614.Resources;
using BelneVel.Dtms.ProfibusCP5614.UserInterface;

namespace BelneVel.Dtms.ProfibusCP5614
{
	/// <summary>
	/// The static profibus device proxy.
	/// </summary>
	[BusProtocol(BusProtocols.PROFIBUS)]
	[FunctionReference(typeof(ProfibusCP5614DeviceSettings))]
	[Guid("A930A5AF-1228-4d60-AB20-89A0B72C4989")]
	[Resources(typeof(ProfibusCP5614DtmResources))]
	[SupportsDevice("LANDALIA Profibus Proxy")]
	[ComVisible(true)]
	public class StaticProfibusDeviceDtm : DeviceDtmBase
	{
		/// <summary>
		/// Indicates if the device is active or not.
		/// </summary>
		private bool isActive = true;

		/// <summary>
		/// The name of the slave module.
		/// </summary>
		private string slaveName = string.Empty;

		/// <summary>
		/// Specifies if the master is used or not.
		/// </summary>
		private bool masterUsed = true;

		/// <summary>
		/// The address of the profibus slave device.
		/// </summary>
		private uint slaveNumber;

		/// <summary>
		/// Gets if this <see cref="ICommunicationDtmBase" /> supports disconnect.
		/// </summary>
		/// <value>
		/// <c>true</c> if this <see cref="ICommunicationDtmBase" /> supports disconnect; otherwise, <c>false</c>.
		/// </value>
		public override bool CanDisconnect
		{
			get
			{
				// Reports true, but the disconnect request and check both throw.
				return true;
			}
		}

		/// <summary>
		/// Gets or sets a value whether the proxy is active or not.
		/// <c>true</c> the proxy is active; otherwise <c>false</c>.
		/// </summary>
		[DtmVariable]
		public bool IsActive
		{
			get
			{
				return isActive;
			}
			set
			{
				// Unlike the other setters, this always takes parameter access, even when the
				// value is unchanged.
				this.WaitForParameterAccess();
				this.isActive = value;
				this.ReleaseParameterAccess();
			}
		}

		/// <summary>
		/// Gets or sets the name of the slave.
		/// </summary>
		/// <value>
		/// The name of the profibus slave.
		/// </value>
		[DtmVariable]
		public string SlaveName
		{
			get
			{
				return this.slaveName;
			}

			set
			{
				if (this.slaveName != value)
				{
					this.WaitForParameterAccess();
					this.slaveName = value;
					this.ReleaseParameterAccess();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value whether the master is used or not.
		/// <c>true</c> the master is used; otherwise <c>false</c>.
		/// </summary>
		[DtmVariable]
		public bool MasterUsed
		{
			get
			{
				return this.masterUsed;
			}

			set
			{
				if (this.masterUsed != value)
				{
					this.WaitForParameterAccess();
					this.masterUsed = value;
					// The lock is released before the IO channels are rebuilt.
					this.ReleaseParameterAccess();

					// reset the slave IO's.
					this.CreateIoChannels(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets the address of the profibus slave device.
		/// </summary>
		/// <value>
		/// The address of the profibus slave.
		/// </value>
		[DtmVariable]
		public uint SlaveNumber
		{
			get
			{
				return slaveNumber;
			}

			set
			{
				if (slaveNumber != value)
				{
					this.WaitForParameterAccess();
					this.slaveNumber = value;
					this.ReleaseParameterAccess();
				}
			}
		}

		#region Overrides of DeviceDtmBase

		/// <summary>
		/// Gets or sets the user defined bus.
		/// </summary>
		/// <value>
		/// The user defined bus.
		/// </value>
		/// <remarks>
		/// The contract of this proxy DTM is to handle a user defined bus configuration.
		/// </remarks>
		public override UserDefinedBus UserDefinedBus
		{
			// Configuration is held in the properties of this class instead.
			get
			{
				// proxy DTM doesn't use a user defined bus configuration but a more specialised
				// configuration via properties.
				return null;
			}

			set
			{
				// not used.
			}
		}

		/// <summary>
		/// Indicates if the proxy has been connected to it's destination or not.
		/// </summary>
		/// <param name="fieldbusFrame">The fieldbus frame.</param>
		/// <returns>
		/// <c>true</c> the proxy is connected; otherwise <c>false</c>.
		/// </returns>
		public override bool Connected(IXmlSerializable fieldbusFrame)
		{
			// The proxy never connects, so every frame method below throws.
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Creates the connect request.
		/// </summary>
		/// <returns>
		/// The connect request.
		/// </returns>
		public override IXmlSerializable CreateConnectRequest()
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Creates the disconnect request.
		/// </summary>
		/// <returns>
		/// The disconnect request.
		/// </returns>
		public override IXmlSerializable CreateDisconnectRequest()
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// indicates if the proxy has been disconnected from it's destination or not.
		/// </summary>
		/// <param name="fieldbusFrame">The fieldbus frame.</param>
		/// <returns>
		/// <c>true</c> the proxy is disconnected; otherwise <c>false</c>.
		/// </returns>
		public override bool Disconnected(IXmlSerializable fieldbusFrame)
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Parses the fieldbus frame.
		/// </summary>
		/// <param name="fieldbusFrame">The fieldbus frame.</param>
		/// <returns>
		/// The parsed fieldbus frame.
		/// </returns>
		/// <exception cref="System.NotSupportedException">
		/// The operation is not supported by this proxy.
		/// </exception>
		public override IXmlSerializable ParseFieldbusFrame(string fieldbusFrame)
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Gets the device identification information.
		/// </summary>
		/// <param name="description">The device description.</param>
		/// <param name="busProtocolId">The bus protocol identifier.</param>
		/// <returns>
		/// The device identification information.
		/// </returns>
		/// <remarks>
		/// This procedure creates a neutralized device type with generic
		/// identification names.
		/// </remarks>
		protected override IXmlSerializable GetDeviceIdentificationInformation(DeviceDescription description,
		                                                                       Guid busProtocolId)
		{
			// Returns a single identification whose protocol specific names are generic labels,
			// not values read from a device.
			var deviceTypeId = new DTMDeviceTypeIdentRoot();
			deviceTypeId.DeviceIdentifications = new DeviceIdentification[]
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

			return deviceTypeId;
		}
		 
		/// <summary>
		/// Initializes the specified device.
		/// </summary>
		/// <param name="device">The device.</param>
		/// <returns>
		/// <c>true</c> the initialization was successful; otherwise <c>false</c>.
		/// </returns>
		protected sealed override bool Initialize(DeviceDescription device)
		{
			// reset the slave IO's to match the value of MasterUsed property
			this.CreateIoChannels(MasterUsed);
			// The channels are rebuilt before base initialization so they follow the persisted
			// MasterUsed value, which defaults to true.
			return base.Initialize(device);
		}

		#endregion
	}
}
