using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

using Jigfdt.Fdt100;
using BelneVel.Dtms.Base;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.ProfibusCP5614.Resources;
using BelneVel.Dtms.ProfibusCP5614.UserInterface;

namespace BelneVel.Dtms.ProfibusCP5614
{
	/// <summary>
	/// The description of the CP 5614 profibus module.
	/// </summary>
	[CommunicationChannel(typeof(ProfibusCommunicationChannel), "Profibus IO")]
	[FunctionReference(typeof(ProfibusCP5614CommunicationSettings))]
	[Guid("ACAC6BF8-1C77-4f14-AB5C-92052BAF5E2F")]
	[Resources(typeof(ProfibusCP5614DtmResources))]
	[SupportsDevice("CP 5614 A2")]
	[ComVisible(true)]
	public class ProfibusCommunicationDtm : CommunicationDtmBase
	{
		/// <summary>
		/// The content of the LDB file.
		/// </summary>
		private byte[] ldbFileContent = new byte[]
											{	0x00, 0x48, 0x00, 0x00, 0x00, 0x40, 0x40, 0x44,
												0x42, 0x5f, 0x54, 0x59, 0x50, 0x20, 0x43, 0x50,
												0x35, 0x34, 0x31, 0x32, 0x41, 0x32, 0x20, 0x56,
												0x31, 0x2e, 0x30, 0x20, 0x44, 0x45, 0x55, 0x54,
												0x53, 0x43, 0x48, 0x20, 0x44, 0x4f, 0x53, 0x40,
												0x28, 0x23, 0x31, 0x29, 0x43, 0x50, 0x35, 0x34,
												0x31, 0x32, 0x41, 0x32, 0x2e, 0x72, 0x75, 0x6c,
												0x20, 0x20, 0x20, 0x20, 0x20, 0x56, 0x20, 0x31,
												0x2e, 0x30, 0x30, 0x20, 0x31, 0x35, 0x2e, 0x30,
												0x39, 0x2e, 0x39, 0x35, 0x04,
												0x79, 0x30, 0x00, 0x00, 0x00, 0x01, 0x00, 0x09,
												0x00, 0x01, 0x7e, 0x03, 0x00, 0x0a, 0x02, 0x00,
												0x23, 0x00, 0x7e, 0x01, 0x01, 0x00, 0x07, 0x00,
												0x00, 0x00, 0x01, 0x00, 0x34, 0x00, 0x2c, 0x01,
												0x00, 0x00, 0x01, 0x00, 0x0b, 0x00, 0x96, 0x00,
												0x6f, 0x36, 0x00, 0x00, 0x0a, 0x01, 0x00, 0x00,
												0x00, 0x05, 0x00, 0x04, 0x00, 0x80, 0x00, 0x00,
												0x00, 0x00, 0x81, 0x01, 0x00, 0x00, 0x00, 0x00,
												0xff, 0x31, 0x00, 0x00, 0x00, 0x43, 0x6f, 0x70,
												0x79, 0x72, 0x69, 0x67, 0x68, 0x74, 0x20, 0x28,
												0x43, 0x29, 0x20, 0x53, 0x69, 0x65, 0x6d, 0x65,
												0x6e, 0x73, 0x20, 0x41, 0x47, 0x20, 0x31, 0x39,
												0x39, 0x34, 0x20, 0x41, 0x6c, 0x6c, 0x20, 0x52,
												0x69, 0x67, 0x68, 0x74, 0x73, 0x20, 0x52, 0x65,
												0x73, 0x65, 0x72, 0x76, 0x65, 0x64
											};

		/// <summary>
		/// The name of the ldb file.
		/// </summary>
		private string ldbFileName = "slave.ldb";

		/// <summary>
		/// Indicates if the master should check the configuration data of the slave during startup.
		/// </summary>
		private bool checkConfigurationData;

		/// <summary>
		/// Indicates if the master is used or not.
		/// </summary>
		private bool masterUsed;

		/// <summary>
		/// Indicates if the slaves should go into clearout or not.
		/// </summary>
		private bool onErrorClearOut;

		/// <summary>
		/// The module address of the profibus slave module.
		/// </summary>
		private uint slaveModulAddress = 3;

		/// <summary>
		/// Indicates if the slave io data should be mapped to double words.
		/// </summary>
		private bool slaveIoDataWidth;

		/// <summary>
		/// Indicates if the slave module is used or not.
		/// </summary>
		private bool slaveUsed;

		/// <summary>
		/// Indicates if the slave should go into stop after diagnostic errors or not.
		/// </summary>
		private bool slaveErrorAction;

		/// <summary>
		/// Indicates if the slave should stay in data exchange after communication timeouts.
		/// </summary>
		private bool slaveDataConsistence;

		/// <summary>
		/// The master timeout while waiting for a valid response.
		/// </summary>
		private int slaveStateTimeout;

		/// <summary>
		/// Indicates if the master should wait for the slaves going into data exchange.
		/// </summary>
		private bool waitForSlaves = true;

		/// <summary>
		/// Indicates the watch dog time to use.
		/// </summary>
		private int watchdogTime = 3;

		/// <summary>
		/// Gets or sets a value whether the configuration data should be checked during the startup.
		/// <c>true</c> the configuration data should be checked; ohterwise <c>false</c>.
		/// </summary>
		[DtmVariable]
		public bool CheckConfigurationData
		{
			get 
			{
				return checkConfigurationData;
			}
			set
			{
				if (checkConfigurationData != value)
				{
					// Every setter below holds parameter access only while the field is written,
					// and skips the lock when the value is unchanged.
					this.WaitForParameterAccess();
					checkConfigurationData = value;
					this.ReleaseParameterAccess();
				}
			}
		}

		/// <summary>
		/// Gets or sets the LDB file content.
		/// </summary>
		/// <value>
		/// The content of the LDB file.
		/// </value>
		[DtmVariable]
		public byte[] LdbFileContent
		{
			get
			{
				return this.ldbFileContent;
			}

			set
			{
				// This compares references, so assigning a new array with the same bytes still
				// counts as a change.
				if (this.ldbFileContent != value)
				{
					this.WaitForParameterAccess();
					this.ldbFileContent = value;
					this.ReleaseParameterAccess();
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the LDB file.
		/// </summary>
		/// <value>
		/// The name of the LDB file.
		/// </value>
		[DtmVariable]
		public string LdbFileName
		{
			get
			{
				return this.ldbFileName;
			}

			set
			{
				if (this.ldbFileName != value)
				{
					this.WaitForParameterAccess();
					this.ldbFileName = value;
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
				return masterUsed;
			}
			set
			{
				if (masterUsed != value)
				{
					// The lock is released before the children are updated, so each child takes
					// its own parameter access.
					this.WaitForParameterAccess();
					masterUsed = value;
					// Children are skipped while in the Create state, when the channel list may
					// not exist yet; the cast assumes every child is a StaticProfibusDeviceDtm.
					this.ReleaseParameterAccess();

					// check if the DTM has run through the reset operation.
					if (CurrentState != DtmStates.Created)
					{
						// distribute the setting to the children.
						foreach (IDtm child in this.CommunicationChannels[0].Children)
						{
							((StaticProfibusDeviceDtm)child).MasterUsed = value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value whether the slaves should go into clear out on error or not.
		/// <c>true</c> the slaves should go into clear out in error: otherwise <c>false</c>.
		/// </summary>
		[DtmVariable]
		public bool OnErrorClearOut
		{
			get
			{
				return onErrorClearOut;
			}
			set
			{
				if (onErrorClearOut != value)
				{
					this.WaitForParameterAccess();
					onErrorClearOut = value;
					this.ReleaseParameterAccess();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value whether the slave during data exchange should stay in data exchange or not.
		/// <c>true</c> the slave should stay in data exchange; otherwise <c>false</c>.
		/// </summary>
		[DtmVariable]
		public bool SlaveDataConsistence
		{
			get
			{
				return slaveDataConsistence;
			}
			set
			{
				if (slaveDataConsistence != value)
				{
					this.WaitForParameterAccess();
					slaveDataConsistence = value;
					this.ReleaseParameterAccess();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value whether the slave during diagnostic errors should go into stop or not.
		/// <c>true</c> the slave should go into stop; otherwise <c>false</c>.
		/// </summary>
		[DtmVariable]
		public bool SlaveErrorAction
		{
			get
			{
				return slaveErrorAction;
			}
			set
			{
				if (slaveErrorAction != value)
				{
					this.WaitForParameterAccess();
					slaveErrorAction = value;
					this.ReleaseParameterAccess();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value whether the slaves uses variable byte data or not.
		/// <c>true</c> the slaves uses variable bytes; otherwise <c>false</c>.
		/// </summary>
		[DtmVariable]
		public bool SlaveIoDataWidth
		{
			get
			{
				return slaveIoDataWidth;
			}
			set
			{
				if (slaveIoDataWidth != value)
				{
					this.WaitForParameterAccess();
					slaveIoDataWidth = value;
					this.ReleaseParameterAccess();
				}
			}
		}

		/// <summary>
		/// Gets or sets the module address the slave uses.
		/// </summary>
		/// <value>
		/// The module address of the slave width.
		/// </value>
		[DtmVariable]
		public uint SlaveModulAddress
		{
			get
			{
				return this.slaveModulAddress;
			}

			set
			{
				if (this.slaveModulAddress != value)
				{
					this.WaitForParameterAccess();
					this.slaveModulAddress = value;
					this.ReleaseParameterAccess();
				}
			}
		}

		/// <summary>
		/// Gets or sets the master state timeout in ms width a response from the slaves. 
		/// </summary>
		/// <value>
		/// The master state timeout in ms with a response from the slaves.
		/// </value>
		[DtmVariable]
		public int SlaveStateTimeout
		{
			get
			{
				return this.slaveStateTimeout;
			}

			set
			{
				if (this.slaveStateTimeout != value)
				{
					this.WaitForParameterAccess();
					this.slaveStateTimeout = value;
					this.ReleaseParameterAccess();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value whether the slaves should be used or not.
		/// <c>true</c> the slaves are used; otherwise <c>false</c>.
		/// </summary>
		[DtmVariable]
		public bool SlaveUsed
		{
			get
			{
				return slaveUsed;
			}
			set
			{
				if (slaveUsed != value)
				{
					this.WaitForParameterAccess();
					slaveUsed = value;
					// A change to SlaveUsed deletes all IO channels and recreates the 488 byte
					// channels only when the value is true.
					this.ReleaseParameterAccess();

					// reset the slave IO's.
					this.CreateIoChannels(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value whether the master should wait for the slaves going into
		/// data exchange or not.
		/// <c>true</c> the master should wait for the slaves going into data exchange; otherwise <c>false</c>.
		/// </summary>
		[DtmVariable]
		public bool WaitForSlaves
		{
			get
			{
				return waitForSlaves;
			}
			set
			{
				if (waitForSlaves != value)
				{
					this.WaitForParameterAccess();
					waitForSlaves = value;
					this.ReleaseParameterAccess();
				}
			}
		}

		/// <summary>
		/// Gets or sets the watchdog time between two profibus activations.
		/// </summary>
		/// <value>
		/// The watchdog time between two profibus activations.
		/// </value>
		[DtmVariable]
		public int WatchdogTime
		{
			get
			{
				return this.watchdogTime;
			}

			set
			{
				if (this.watchdogTime != value)
				{
					this.WaitForParameterAccess();
					this.watchdogTime = value;
					this.ReleaseParameterAccess();
				}
			}
		}

		/// <summary>
		/// Gets or sets the watchdog time between two profibus activations in ms.
		/// </summary>
		/// <value>
		/// The watchdog time between two profibus activations in ms.
		/// </value>
		/// <remarks>
		/// The internal watchdog time is in steps of 10 ms.
		/// </remarks>
		public int WatchdogTimeMs
		{
			get
			{
				// The stored value counts 10 ms steps, for example 3 gives 30 ms.
				return this.WatchdogTime * 10;
			}

			set
			{
				// Integer division truncates, for example 35 ms is stored as 3 and read back as 30
				// ms.
				this.WatchdogTime = value / 10;
			}
		}

		/// <summary>
		/// Determines the number configuration files.
		/// </summary>
		/// <returns>
		/// The number of the configuration files.
		/// </returns>
		protected override int DetermineNumberOfConfigurationFiles()
		{
			// Exactly one configuration file exists, so only index 0 is valid below.
			return 1;
		}

		/// <summary>
		/// Gets the content of the configuration file.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>
		/// The content of the configuration file.
		/// </returns>
		protected override byte[] GetContentOfConfigurationFile(int index)
		{
			if (index == 0)
			{
				// Returns the stored array itself, not a copy.
				return LdbFileContent;
			}

			// Any index other than 0 throws.
			throw new ArgumentException("index");
		}

		/// <summary>
		/// Gets the name of the configuration file.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>
		/// The name of the configuration file.
		/// </returns>
		protected override string GetNameOfConfigurationFile(int index)
		{
			if (index == 0)
			{
				// For example, the default name gives "Config:\User\Common\slave.ldb".
				return string.Format("Config:\\User\\Common\\{0}", LdbFileName);
			}

			throw new ArgumentException("index");
		}

		/// <summary>
		/// Initializes the specified device.
		/// </summary>
		/// <param name="device">The device.</param>
		/// <returns>
		/// <c>true</c> the initialization was successful; otherwise <c>false</c>.
		/// </returns>
		protected override bool Initialize(DeviceDescription device)
		{
			// reset the slave IO's to match the value of SlaveUsed property
			this.CreateIoChannels(SlaveUsed);
			// The channels are rebuilt before base initialization so they follow the persisted
			// SlaveUsed value.
			return base.Initialize(device);
		}
	}
}
