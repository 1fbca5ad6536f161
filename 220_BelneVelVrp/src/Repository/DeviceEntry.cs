/*
 * Represents one controller device known to the repository and keeps its connection and status
 * data up to date. Polling state variables runs through an asynchronous DataAccessFacade read
 * whose result is posted to the dispatcher. Connecting is two-stage: a KCP-control link is
 * connected and set active first, then the owner is asked for an RDP session, whose outcome comes
 * back through RdpConnectionEstablished or RdpConnectionLost. Every disconnection path funnels
 * into InternalDisconnect, which recomputes ConnectionState from the reported KCP type. The owning
 * DeviceRepository supplies configuration, the KCP control, randomness and encryption, and
 * receives state-change and RDP requests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Threading;
using BelneVel.Common.Attributes;
using BelneVel.Common.UsbHelper;
using BelneVel.Contracts.DataAccess;
using BelneVel.OnlineServicesFacade;
using BelneVel.Vrp.Base;
using BelneVel.Vrp.KcpControl;
using BelneVel.Vrp.VirtualChannel;

namespace BelneVel.Vrp.Repository
{
	/// <summary>
	/// Instances are created only by the owning DeviceRepository through the internal constructors,
	/// and every one immediately starts its first basic-info, MAC-address and state-info queries.
	/// </summary>
	[UsesAutoNotify]
	public class DeviceEntry : DeviceEntryBase
	{
		#region Construction

		internal DeviceEntry(DeviceRepository owner, IPAddress baseAddress)
			: base(owner.Trace)
		{
			Init(owner, baseAddress);
		}

		/// <summary>
		/// Values from the stored configuration are applied only after Init, so the first queries
		/// are already started when they are set. GroupName and MAC address are applied only when
		/// non-empty; the other values only need to be non-null. IPAddress.Parse and
		/// PhysicalAddress.Parse throw on malformed strings, which aborts construction.
		/// </summary>
		internal DeviceEntry(DeviceRepository owner, DeviceEntryConfiguration config)
			: base(owner.Trace)
		{
			Init(owner, IPAddress.Parse(config.BaseAddressString));

			if (!string.IsNullOrEmpty(config.GroupName))
			{
				this.GroupName = config.GroupName;
			}
			if (config.HostName != null)
			{
				this.HostName = config.HostName;
			}
			if (config.DeviceName != null)
			{
				this.DeviceName = config.DeviceName;
			}
			if (config.SerialNumber != null)
			{
				this.SerialNumber = config.SerialNumber;
			}
			if (!string.IsNullOrEmpty(config.MacAddressString))
			{
				this.MacAddress = PhysicalAddress.Parse(config.MacAddressString);
			}
			if (config.ReleaseType != null)
			{
				this.ReleaseType = config.ReleaseType;
			}
			if (config.ReleaseVersionString != null)
			{
				this.TrySetReleaseVersionByString(config.ReleaseVersionString);
			}
		}

		private void Init(DeviceRepository owner, IPAddress baseAddress)
		{
			Init(baseAddress);
			
			this.ConnectedUsbDevices = new List<UsbDevice>();
			
			// The owner must be assigned before the two query calls below, since both read the
			// owner's configuration and CheckQueryBasicInfos asks the owner to query the MAC
			// address.
			this.owner = owner;
			// Passing true forces a MAC query even when an address is already marked available.
			CheckQueryBasicInfos(queryEvenIfValid: true);
			QueryStateInfos();
		}

		#endregion Construction
		#region Properties

		#region MacAddress

		public PhysicalAddress MacAddress
		{
			get
			{
				return this.macAddress;
			}
			private set
			{
				// Reference comparison means an equal address in a new instance still raises
				// PropertyChanged; the availability flag is updated on every assignment, marking
				// the field unavailable when null is set.
				if (!object.ReferenceEquals(value, this.macAddress))
				{
					this.macAddress = value;

					FirePropertyChanged(nameof(this.MacAddress));
				}

				SetFieldAvailable(MutableDeviceFields.MacAddress, value != null);
			}
		}

		#endregion

		#region IsStateInfosQueryPending

		public bool IsStateInfosQueryPending
		{
			get
			{
				return this.queryStateInfosPending;
			}
			private set
			{
				if (value == this.queryStateInfosPending)
				{
					return;
				}
				this.queryStateInfosPending = value;

				FirePropertyChanged(nameof(this.IsStateInfosQueryPending));
			}
		}

		#endregion IsStateInfosQueryPending
		#region OperationMode

		public KrcEnumTypes.OperationMode OperationMode
		{
			get
			{
				return this.operationMode;
			}
			private set
			{
				if (value == this.operationMode)
				{
					return;
				}
				this.operationMode = value;

				FirePropertyChanged(nameof(this.OperationMode));
			}
		}

		[PropertyDependsOn(nameof(OperationMode))]
		public string OperationModeString
		{
			get
			{
				// Unknown is shown as "?" instead of the enum name.
				if (this.operationMode == KrcEnumTypes.OperationMode.Unknown)
				{
					return "?";
				}
				return this.operationMode.ToString();
			}
		}

		public InterpreterInfo SubmitInterpreterInfo
		{
			get
			{
				return this.submitInterpreterInfo;
			}
		}

		public InterpreterInfo RobotInterpreterInfo
		{
			get
			{
				return this.robotInterpreterInfo;
			}
		}

		public string ProgramName
		{
			get
			{
				// Null is stored internally but exposed as an empty string; the setter compares
				// against the raw field, so switching between null and "" still raises a change.
				return this.programName ?? string.Empty;
			}
			private set
			{
				if (value == this.programName)
				{
					return;
				}
				this.programName = value;

				FirePropertyChanged(nameof(this.ProgramName));
			}
		}

		public bool DrivesReady
		{
			get
			{
				return this.drivesReady;
			}
			private set
			{
				if (value == this.drivesReady)
				{
					return;
				}
				this.drivesReady = value;

				FirePropertyChanged(nameof(this.DrivesReady));
			}
		}

		public bool CanDrive
		{
			get
			{
				return this.canDrive;
			}
			private set
			{
				if (value == this.canDrive)
				{
					return;
				}
				this.canDrive = value;

				FirePropertyChanged(nameof(this.CanDrive));
			}
		}

		public KrcEnumTypes.KcpType ConnectedKcpType
		{
			get
			{
				return this.kcpType;
			}
			// A change of the reported pendant type is the only input for the disconnected
			// ConnectionState. When no connection is commanded, SetDisconnectedState maps the new
			// type directly, e.g. SmartPad makes ConnectionState SmartPad.
			private set
			{
				if (value == this.kcpType)
				{
					return;
				}
				this.kcpType = value;

				FirePropertyChanged(nameof(this.ConnectedKcpType));
				Trace.WriteLine(TraceEventType.Verbose, "ConnectedKcpType changed to \"{0}\" for \"{1}\"", this.kcpType, ToString());

				if (!this.IsConnectionCommanded)
				{
					// If we are not in the process of connecting or connected, the MSTSC-dialog is going to be closed
					// and the connection state has to show the relevant stuff.
					SetDisconnectedState();
				}
			}
		}

		[PropertyDependsOn(nameof(IsOnline), nameof(AvailableFields))]
		public bool CanWakeUp
		{
			get
			{
				// Waking makes sense only for an offline device whose MAC address is known.
				return !IsOnline && AvailableFields[MutableDeviceFields.MacAddress];
			}
		}

		/// <summary>
		/// Does nothing without a known MAC address. A network that cannot be reached raises a
		/// SocketException, which is traced rather than rethrown.
		/// </summary>
		public void WakeUp()
		{
			if (!AvailableFields[MutableDeviceFields.MacAddress])
			{
				return;
			}

			try
			{
				WakeOnLanHelper.BroadcastWakeOnLanPackage(this.macAddress, "255.255.255.255", 9, 128);
				Trace.WriteLine(TraceEventType.Verbose, "WOL package sent to \"{0}\"!", ToString());
			}
			catch (System.Net.Sockets.SocketException ex)
			{
				// If the network is not reachable, a SocketException is thrown.
				// Therefore handle it, preventing a crash.
				Trace.WriteException(ex, false, "Sending WOL package failed for \"{0}\"!", ToString());
			}
		}

		#endregion

		#region ConnectionState

		public DeviceConnectionState ConnectionState
		{
			get
			{
				return this.connectionState;
			}
			// Besides notifying, the setter keeps the usage timestamps and informs the owner after
			// every real change. Setting the same state again is a no-op with no trace and no
			// owner event.
			private set
			{
				if (value == this.connectionState)
				{
					return;
				}
				var oldState = this.connectionState;
				this.connectionState = value;

				Trace.WriteLine(TraceEventType.Verbose,
					"ConnectionState changed from \"{0}\" to \"{1}\" for device \"{2}\".", oldState, this.connectionState,
					ToString());

				switch (this.connectionState)
				{
					case DeviceConnectionState.VrpConnecting:
						// A new connection attempt clears the error of the previous one.
						this.LastConnectionError = null;
						break;
					case DeviceConnectionState.VrpConnected:
						// Falling back from Active to Connected keeps the previous usage time;
						// only a fresh connection stamps lastUsage.
						if (oldState != DeviceConnectionState.VrpActive)
						{
							this.lastUsage = DateTime.Now;
						}
						break;
					case DeviceConnectionState.VrpActive:
						// Activation stamps both timestamps, which WasActivated and
						// InternalDisconnect use to pick the most recently active device.
						this.lastActivation = this.lastUsage = DateTime.Now;
						break;
				}

				FirePropertyChanged(nameof(this.ConnectionState));
				owner.FireDeviceConnectionStateChanged(this);
			}
		}

		[PropertyDependsOn(nameof(ConnectionState))]
		public bool IsConnecting
		{
			get
			{
				return this.connectionState == DeviceConnectionState.VrpConnecting;
			}
		}

		[PropertyDependsOn(nameof(ConnectionState))]
		public bool IsConnected
		{
			get
			{
				return this.connectionState == DeviceConnectionState.VrpConnected
					|| this.connectionState == DeviceConnectionState.VrpActive;
			}
		}

		/// <summary>
		/// True for every state in which this application has asked for a connection, including the
		/// Connecting phase.
		/// </summary>
		[PropertyDependsOn(nameof(ConnectionState))]
		public bool IsConnectionCommanded
		{
			get
			{
				return this.connectionState == DeviceConnectionState.VrpConnecting
					|| this.connectionState == DeviceConnectionState.VrpConnected
					|| this.connectionState == DeviceConnectionState.VrpActive;
			}
		}

		/// <summary>
		/// Changes only the local state and throws InvalidOperationException when the transition is
		/// not allowed: activation needs Connected or Active, deactivation needs Active.
		/// Deactivation goes back to Connected.
		/// </summary>
		public void SetActive(bool active)
		{
			if (active)
			{
				if (!IsConnected)
				{
					throw new InvalidOperationException(
						string.Format(CultureInfo.InvariantCulture, "Device \"{0}\" cannot be activated in state \"{1}\"!",
							ToString(), this.connectionState));
				}
				this.ConnectionState = DeviceConnectionState.VrpActive;
			}
			else
			{
				if (!IsActive)
				{
					throw new InvalidOperationException(
						string.Format(CultureInfo.InvariantCulture, "Device \"{0}\" cannot be deactivated in state \"{1}\"!",
							ToString(), this.connectionState));
				}
				this.ConnectionState = DeviceConnectionState.VrpConnected;
			}
		}

		[PropertyDependsOn(nameof(ConnectionState))]
		public bool IsActive
		{
			get
			{
				return this.connectionState == DeviceConnectionState.VrpActive;
			}
		}

		#endregion ConnectionState

		#region ConnectionError

		public ConnectionError LastConnectionError
		{
			get
			{
				return this.lastConnectionError;
			}
			private set
			{
				// Always raises PropertyChanged, even when the same error object is set again.
				this.lastConnectionError = value;

				FirePropertyChanged(nameof(this.LastConnectionError));
			}
		}

		[PropertyDependsOn(nameof(LastConnectionError))]
		public bool HasConnectionError
		{
			get
			{
				return ConnectionError.IsError(this.lastConnectionError);
			}
		}

		public bool HasBadKcpConnection
		{
			get
			{
				return this.badKcpConnection;
			}
			private set
			{
				if (this.badKcpConnection == value)
				{
					return;
				}
				this.badKcpConnection = value;

				FirePropertyChanged(nameof(this.HasBadKcpConnection));
			}
		}

		#endregion ConnectionError

		[PropertyDependsOn(nameof(IsConnectionCommanded), nameof(IsOnline), nameof(IsSuitableDevice), nameof(ConnectedKcpType), nameof(OperationMode))]
		public bool CanToggleConnection
		{
			// Toggling is always allowed while a connection is commanded or when the
			// AlwaysAllowConnect debug flag is set. Otherwise the device must be online and
			// suitable, and a SmartPad-attached device only qualifies in operation mode Ext.
			get
			{
				if (IsConnectionCommanded || this.owner.Configuration.IsDebugFlagSet(RepositoryDebugFlags.AlwaysAllowConnect))
				{
					return true;
				}

				return this.IsOnline && this.IsSuitableDevice
					&& (this.ConnectedKcpType != KrcEnumTypes.KcpType.SmartPad || this.OperationMode == KrcEnumTypes.OperationMode.Ext);
			}
		}

		public void ToggleConnection()
		{
			if (!CanToggleConnection)
			{
				return;
			}

			// Connecting and Active map to Disconnect, Connected maps to Activate, and every other
			// state (None, SmartPad, OtherVrp, Unknown) starts a new connection.
			switch (ConnectionState)
			{
				case DeviceConnectionState.VrpConnecting:
					this.RequestConnectionChange(ConnectionRequestType.Disconnect);
					break;
				case DeviceConnectionState.VrpConnected:
					this.RequestConnectionChange(ConnectionRequestType.Activate);
					break;
				case DeviceConnectionState.VrpActive:
					this.RequestConnectionChange(ConnectionRequestType.Disconnect);
					break;
				default:
					this.RequestConnectionChange(ConnectionRequestType.Connect);
					break;
			}
		}

		public void RequestConnectionChange(ConnectionRequestType type)
		{
			Trace.WriteLine(TraceEventType.Verbose, "RequestConnectionChange \"{0}\" for device \"{1}\"", type,
				ToString());

			switch (type)
			{
				case ConnectionRequestType.Connect:
					// The owner's active connection is cleared even when the guard below rejects
					// the connect.
					this.owner.ActiveConnection = null;
					
					// A KCP link that is still pending or disconnecting blocks a new connect, as
					// kcpControlState must be back at Disconnected.
					if (!IsConnected && !IsConnecting && this.kcpControlState == KcpControlState.Disconnected)
					{
						this.ConnectionState = DeviceConnectionState.VrpConnecting;

						// With the RdpOnly debug flag the KCP stage is skipped and the RDP session
						// is requested right away.
						if (this.owner.Configuration.IsDebugFlagSet(RepositoryDebugFlags.RdpOnly))
						{
							this.owner.FireRdpConnectionRequested(this);
						}
						else
						{
							this.HasBadKcpConnection = false;

							// The result arrives later through OnKcpControlEvent, which continues
							// from ConnectPending.
							this.owner.KcpControl.Connect(this.BaseAddress, this.ReleaseVersion);
							this.kcpControlState = KcpControlState.ConnectPending;
						}
					}
					break;

				case ConnectionRequestType.Activate:
					if (IsConnected)
					{
						// Activation only marks this entry as the owner's active connection and
						// gives it focus; ConnectionState changes elsewhere.
						this.owner.ActiveConnection = this;
						this.owner.KcpControl.SetFocus(this.BaseAddress);
						return;
					}

					Trace.WriteLine(TraceEventType.Error,
						"RequestConnectionChange: Activation requested for unconnected device \"{0}\"!", this.ToString());
					break;

				case ConnectionRequestType.Disconnect:
					if (IsConnected || IsConnecting)
					{
						// A user disconnect uses all flags, so RDP and KCP are torn down and the
						// most recently active other device may become active.
						InternalDisconnect(DisconnectionFlags.All, new DisconnectionByUserRequest());
					}
					break;

				default:
					// Any request type not handled above throws ArgumentException.
					throw new ArgumentException(
						string.Format(CultureInfo.InvariantCulture, "RequestConnectionChange: Unhandled change type \"{0}\"!",
							type));
			}
		}

		public void RdpConnectionEstablished()
		{
			var isConnectedOrConnecting = false;
			
			switch (ConnectionState)
			{
				// Moving from Connecting to Connected here completes the two-stage connect.
				case DeviceConnectionState.VrpConnecting:
					ConnectionState = DeviceConnectionState.VrpConnected;
					isConnectedOrConnecting = true;
					break;
				case DeviceConnectionState.VrpConnected:
					isConnectedOrConnecting = true;
					break;
				case DeviceConnectionState.VrpActive:
					// this may happen if an instance of Connect & Focus creates multiple MSTSC dialogs, -> ignore.
					break;
				default:
					Trace.WriteLine(TraceEventType.Error,
						"RdpConnectionEstablished() received for device \"{0}\" in state \"{1}\"!", ToString(), ConnectionState);
					break;
			}

			// Make the active connection... active (after the RDP connection becomes active the RdpSessionControl will give back the focus to the VRP-App)
			if (isConnectedOrConnecting)
			{
				// Activation is posted to the dispatcher instead of being called directly, so it
				// runs after the current call has returned.
				this.Dispatcher.BeginInvoke(new Action(() => this.RequestConnectionChange(ConnectionRequestType.Activate)));
			}
		}

		/// <summary>
		/// Throws ArgumentNullException for a null error. Only the KCP side is disconnected, since
		/// the RDP session is already gone, and ActivateLast is not set, so no other device is made
		/// active.
		/// </summary>
		public void RdpConnectionLost(ConnectionError error)
		{
			if (error == null)
			{
				throw new ArgumentNullException(nameof(error));
			}

			Trace.WriteLine(TraceEventType.Information, "DeviceEntry : RdpConnectionLost");

			if (IsConnecting || IsConnected)
			{
				InternalDisconnect(DisconnectionFlags.DisconnectKcp, error);
			}
		}

		#region RDP Credentials

		public bool HasRdpCredentials
		{
			get
			{
				// Both user name and encrypted password must be non-empty; otherwise both getters
				// below fall back to the configured credentials for the release version together.
				return !string.IsNullOrEmpty(this.rdpUserName) && !string.IsNullOrEmpty(this.rdpPasswordEncrypted);
			}
		}

		/// <summary>
		/// Gets the RDP user name,
		/// from device only (if present),
		/// from configuration only (if not empty; in this case overriding device credentials),
		/// or the default configured in app.config. 
		/// </summary>
		public string RdpUserName
		{
			get
			{
				if (!HasRdpCredentials)
				{
					return this.owner.Configuration.GetRDPCredentialsForTarget(this.ReleaseVersion).UserName;
				}
				return this.rdpUserName;
			}
		}

		/// <summary>
		/// Gets the RDP password encrypted,
		/// from device only (if present),
		/// from configuration only (if not empty; in this case overriding device credentials),
		/// or the default configured in app.config.
		/// </summary>
		public string RdpPasswordEncrypted
		{
			get
			{
				if (!HasRdpCredentials)
				{
					return this.owner.Configuration.GetRDPCredentialsForTarget(this.ReleaseVersion).PasswordEncrypted;
				}
				return this.rdpPasswordEncrypted;
			}
		}

		public string DecryptRpdPassword()
		{
			// Decrypts whatever RdpPasswordEncrypted returns, so without device or user
			// credentials this yields the configured default password.
			return this.Owner.RdpEncryption.DecryptStringBase64(this.RdpPasswordEncrypted);
		}

		/// <summary>
		/// Sets the RDP credentials to be used. This setter also prevents overwriting credentials
		/// from queried device. 
		/// </summary>
		public void SetRdpCredentials(string userName, string clearPassword)
		{
			// The password is checked first; a null user name then throws before any field is
			// written. Empty strings are accepted. The flag set at the end stops QueryCredentials
			// from replacing these values.
			if (clearPassword == null)
			{
				throw new ArgumentNullException(nameof(clearPassword));
			}

			rdpUserName = userName ?? throw new ArgumentNullException(nameof(userName));
			rdpPasswordEncrypted = Owner.RdpEncryption.EncryptStringBase64(clearPassword);

			credentialsProvidedByUser = true;
		}


		#endregion

		public DeviceRepository Owner
		{
			get
			{
				return this.owner;
			}
		}
		
		public bool WasActivated
		{
			get
			{
				// lastActivation is MinValue until the first activation and is reset to it when
				// syncing device info fails.
				return this.lastActivation > DateTime.MinValue;
			}
		}

        public DateTime LastUsageTimestamp
        {
            get
            {
                return this.lastUsage;
            }
        }

		public DateTime LastActivationTimestamp
		{
			get
			{
				return this.lastActivation;
			}
		}

        /// <summary>
        /// Filled by ConnectUsbDevice and emptied by DisconnectUsbDevice; Add does not check for
        /// duplicates, and Remove removes one matching entry.
        /// </summary>
        public IList<UsbDevice> ConnectedUsbDevices { get; private set; }

		#endregion

		#region Operations

		public void ProcessMessageData(VirtualChannelMessage msg)
		{
			// Channel data has the form KEY_<number>_<bool>, e.g. "KEY_12_True" becomes "12_True",
			// splits into "12" and "True", and calls SetKey(12, true). Replace removes every
			// occurrence of the prefix, not only the leading one. uint.Parse and bool.Parse throw
			// FormatException on malformed data.
			if (msg.ChannelData.StartsWith(KEY))
			{
				string[] vars = msg.ChannelData.Replace(KEY, string.Empty).Split('_');

				uint Key = uint.Parse(vars[0]);
				bool status = bool.Parse(vars[1]);

				owner.KcpControl.SetKey(Key, status, ReleaseVersion);
			}
			else if (msg.ChannelData.StartsWith(MODE_OP))
			{
				// "MODE_OP_3" is forwarded as SetOperationMode(3). Data with neither prefix is
				// ignored.
				uint mode = uint.Parse(msg.ChannelData.Replace(MODE_OP, string.Empty));
				owner.KcpControl.SetOperationMode(mode, ReleaseVersion);
			}
		}

		#endregion

		#region Protected members (Overrides)

		protected override Version MinimalReleaseVersion
		{
			get
			{
				return owner.Configuration.MinimalReleaseVersion;
			}
		}

		/// <summary>
		/// After a failed sync the device is treated as unused and its state infos are cleared. An
		/// open or pending connection is dropped, unless the AlwaysAllowConnect debug flag keeps
		/// it.
		/// </summary>
		protected override void OnSyncDeviceInfoFailed()
		{
			base.OnSyncDeviceInfoFailed();

			this.lastUsage = this.lastActivation = DateTime.MinValue;
			SetStateInfosInvalid();

			if (!this.owner.Configuration.IsDebugFlagSet(RepositoryDebugFlags.AlwaysAllowConnect))
			{
				if (IsConnected || IsConnecting)
				{
					this.RequestConnectionChange(ConnectionRequestType.Disconnect);
				}
			}
		}

		protected override void OnIsOnlineChanged()
		{
			base.OnIsOnlineChanged();

			if (this.IsOnline)
			{
				// Coming back online clears the last connection error; going offline leaves it in
				// place.
				this.LastConnectionError = null;
			}
		}

		#endregion

		#region Event handlers

		#region StateInfos

		/// <summary>
		/// This is the BeginRead callback. The facade arrives as AsyncState and is disposed in the
		/// finally block on every path, success or failure. All property changes are posted to the
		/// dispatcher, since the synchronous handlers call VerifyAccess.
		/// </summary>
		private void OnStateInfoReceived(IAsyncResult ar)
		{
			var dataAccess = (DataAccessFacade) ar.AsyncState;
			DataValue[] data;

			try
			{
				data = dataAccess.EndRead(ar);
			}
			catch (OnlineServiceFaultException)
			{
				OnStateInfosFailed();
				return;
			}
			catch (Exception ex)
			{
				Trace.WriteException(ex, false, "DataAccessFacade.EndRead() failed for device \"{0}\"!", ToString());
				OnStateInfosFailed();
				return;
			}
			finally
			{
				dataAccess.Dispose();
			}

			// When the read returns null, only the pending flag is cleared, on the dispatcher thread.
			if (data == null)
			{
				this.Dispatcher.BeginInvoke(new Action(() => IsStateInfosQueryPending = false));
				return;
			}

			this.Dispatcher.BeginInvoke(new Action<DataValue[]>(OnSyncStateInfoReceived), data);
		}

		private void OnSyncStateInfoReceived(DataValue[] data)
		{
			// Throws if not on the dispatcher thread, which the BeginInvoke in OnStateInfoReceived
			// ensures.
			this.Dispatcher.VerifyAccess();

			foreach (var dv in data)
			{
				// Entries without an identifier are skipped, and names not listed in
				// stateInfoIdentifiers fall through the switch unchanged.
				if (ReferenceEquals(dv.Identifier, null))
				{
					continue;
				}

				string name = dv.Identifier.Name;
				switch (name)
				{
					case varNameModeOp:
						var opStr = dv.CurrentValue?.Value as string;
						// A missing or non-string value maps to Unknown rather than keeping the
						// previous mode.
						OperationMode = opStr != null ? KrcEnumTypes.ParseOperationMode(opStr) : KrcEnumTypes.OperationMode.Unknown;
						break;

					case varNameProState0:
						var pro0Str = dv.CurrentValue?.Value as string;
						this.submitInterpreterInfo.State = pro0Str != null ? KrcEnumTypes.ParseProState(pro0Str) : KrcEnumTypes.ProState.Unknown;
						break;

					case varNameProState1:
						var pro1Str = dv.CurrentValue?.Value as string;
						this.robotInterpreterInfo.State = pro1Str != null ? KrcEnumTypes.ParseProState(pro1Str) : KrcEnumTypes.ProState.Unknown;
						break;

					case varNameProIp1Name:
						var program = dv.CurrentValue?.Value as string;
						// A trailing ".SRC" is cut in any letter case, e.g. "MAIN.src" becomes
						// "MAIN". A missing value becomes null, which ProgramName shows as empty.
						ProgramName = program != null
							? program.EndsWith(".SRC", StringComparison.OrdinalIgnoreCase)
								? program.Substring(0, program.Length - 4)
								: program
							: null;
						break;

					case varNameDrivesReady:
						// Anything other than a boxed true, including null, counts as false.
						DrivesReady = dv.CurrentValue?.Value is bool onoff && onoff;
						break;

					case varNameCanDrive:
						CanDrive = dv.CurrentValue?.Value is bool canDriveOn && canDriveOn;
						break;

					case varNameKcpType:
						var kcpTypeStr = dv.CurrentValue?.Value as string;
						// This assignment may also change ConnectionState through the
						// ConnectedKcpType setter when no connection is commanded.
						ConnectedKcpType = kcpTypeStr != null ? KrcEnumTypes.ParseKcpType(kcpTypeStr) : KrcEnumTypes.KcpType.None;
						break;
				}
			}

			// State infos count as available once the loop finishes, even when some variables were
			// missing from the reply.
			SetFieldAvailable(MutableDeviceFields.StateInfos, true);
			IsStateInfosQueryPending = false;
		}

		private void OnStateInfosFailed()
		{
			// Posted rather than run directly because this is also reached from the read callback;
			// calls from QueryStateInfos are queued as well.
			this.Dispatcher.BeginInvoke(new Action(OnSyncStateInfoFailed));
		}

		private void OnSyncStateInfoFailed()
		{
			this.Dispatcher.VerifyAccess();

			SetStateInfosInvalid();
			IsStateInfosQueryPending = false;
		}

		#endregion StateInfos

		#region Owner events

		/// <summary>
		/// Called by the owner on every timer tick. Each query runs only once its scheduled time is
		/// reached; basic infos are queried regardless of online status, state infos only while
		/// online.
		/// </summary>
		internal void OnUpdateTimer()
		{
			if (this.owner.IsPollingEnabled == false)
			{
				return;
			}

			Dispatcher.VerifyAccess();

			var now = DateTime.Now;
			if (now >= this.nextBasicInfosQuery)
			{
				CheckQueryBasicInfos(queryEvenIfValid: false);
			}

			if (IsOnline && now >= this.nextStateInfosQuery)
			{
				QueryStateInfos();
			}
		}

		internal void OnSystemTimeChanged()
		{
			// Resetting to MinValue makes ScheduleNext treat the next query as the first one, so
			// due times are rebuilt from the new clock with the initial random spread instead of
			// using values computed before the clock change.
			this.nextBasicInfosQuery = DateTime.MinValue;
			ScheduleNext(ref this.nextBasicInfosQuery, this.owner.Configuration.QueryBasicInfosInterval);

			this.nextStateInfosQuery = DateTime.MinValue;
			ScheduleNext(ref this.nextStateInfosQuery, this.owner.Configuration.QueryStateInfosInterval);
		}

		internal void OnIsPollingEnabledChanged()
		{
			// Turning polling off clears the state infos; turning it on only lets the next timer
			// tick query again.
			if (!this.owner.IsPollingEnabled)
			{
				SetStateInfosInvalid();
			}
		}

		#endregion

		#region MAC-address

		internal void OnMacAddressReceived(PhysicalAddress mac)
		{
			this.MacAddress = mac;
			// A received address is marked as validated as well as available.
			SetFieldValidated(MutableDeviceFields.MacAddress, true);
		}

		#endregion

		#region KcpControl

		internal void OnKcpControlEvent(KcpControlEventType eventType)
		{
			// These events all mean the KCP link is gone. kcpControlState is set to Disconnected
			// first, and because DisconnectKcp is not passed, InternalDisconnect will not try a
			// KCP disconnect; only the RDP session is asked to close. The error is recorded as a
			// user request in every case.
			if (eventType == KcpControlEventType.ConnectionTimeout
				|| eventType == KcpControlEventType.ConnectionOtherEstablished
				|| eventType == KcpControlEventType.ConnectionLost
				|| eventType == KcpControlEventType.AlreadyDisconnected
				|| eventType == KcpControlEventType.DisconnectByOther)
			{
				this.kcpControlState = KcpControlState.Disconnected;

				if (SmartPadConnectionError.IsErrorEventType(eventType))
				{
					Trace.WriteLine(TraceEventType.Warning,
						"OnKcpControlEvent: Disconnection of KcpControl failed for device \"{0}\"! However, the device is considered disconnected.",
						ToString());
				}
				else
				{
					Trace.WriteLine(TraceEventType.Verbose, "OnKcpControlEvent: Disconnection event received for device \"{0}\".", ToString());
				}

				InternalDisconnect(DisconnectionFlags.DisconnectRdp, new DisconnectionByUserRequest());
				return;
			}

			// Without a commanded connection, events arriving while disconnected or disconnecting
			// are ignored; anything else is traced as an error and also ignored.
			if (!(IsConnecting || IsConnected))
			{
				if (this.kcpControlState == KcpControlState.Disconnected
					|| this.kcpControlState == KcpControlState.DisconnectionPending)
				{
					// Ignore update events in disconnected state
					// Ignore update events for disconnection pending
					Trace.WriteLine(TraceEventType.Verbose, "OnKcpControlEvent: Event \"{0}\" skipped for device \"{1}\".", eventType,
						ToString());
					return;
				}

				Trace.WriteLine(TraceEventType.Error,
					"OnKcpControlEvent: Unexpected event \"{0}\" received for device \"{1}\", ConnectionState=\"{2}\", KcpControlState=\"{3}\"!",
					eventType, ToString(), ConnectionState, kcpControlState);
				return;
			}

			if (SmartPadConnectionError.IsErrorEventType(eventType))
			{
				Trace.WriteLine(TraceEventType.Verbose, "OnKcpControlEvent: Error event \"{0}\" received for device \"{1}\"!",
					eventType, ToString());

				// Error events normally tear down everything. For DisconnectForced, or a connect
				// timeout or failure while still ConnectPending, the KCP disconnect is left out,
				// and InternalDisconnect then just marks kcpControlState as Disconnected.
				var flags = DisconnectionFlags.All;
				if (eventType == KcpControlEventType.DisconnectForced
					|| (this.kcpControlState == KcpControlState.ConnectPending
						&& (eventType == KcpControlEventType.ConnectTimeout || eventType == KcpControlEventType.ConnectFailed)))
				{
					flags &= ~DisconnectionFlags.DisconnectKcp;
				}
				InternalDisconnect(flags, new SmartPadConnectionError(eventType));
				return;
			}

			// From here on the KCP state machine advances: ConnectPending goes to SetActivePending
			// and then to Connected, and only on reaching Connected is the RDP session requested.
			// Events that do not fit the current state are ignored.
			switch (this.kcpControlState)
			{
				case KcpControlState.Connected:
					switch (eventType)
					{
						case KcpControlEventType.BadConnectionStart:
							HasBadKcpConnection = true;
							break;
						case KcpControlEventType.BadConnectionEnd:
							HasBadKcpConnection = false;
							break;
					}
					break;

				case KcpControlState.ConnectPending:
					switch (eventType)
					{
						case KcpControlEventType.ConnectSuccessful:
						case KcpControlEventType.AlreadyConnected:
							this.owner.KcpControl.SetActive(this.BaseAddress, this.ReleaseVersion);
							this.kcpControlState = KcpControlState.SetActivePending;
							break;

						case KcpControlEventType.ConnectTryAgain:
							// This blocks the calling thread for 100 ms before retrying; there is
							// no retry limit, so each ConnectTryAgain causes another Connect.
							System.Threading.Thread.Sleep(100);
							this.owner.KcpControl.Connect(this.BaseAddress, this.ReleaseVersion);
							break;
					}
					break;

				case KcpControlState.SetActivePending:
					switch (eventType)
					{
						case KcpControlEventType.ActivePassiveNotSupported:
						case KcpControlEventType.SetActiveSuccessful:
						case KcpControlEventType.AlreadyActive:
							this.kcpControlState = KcpControlState.Connected;
							// A successful or unsupported activation both end in Connected, and
							// the bad-connection flag starts cleared.
							HasBadKcpConnection = false;

							this.owner.FireRdpConnectionRequested(this);
							break;

						case KcpControlEventType.SetActiveTryAgain:
							// Unlike ConnectTryAgain, this retry happens at once with no delay.
							this.owner.KcpControl.SetActive(this.BaseAddress, this.ReleaseVersion);
							break;
					}
					break;

				case KcpControlState.Disconnected:
				case KcpControlState.DisconnectionPending:
					// Handled prior to the if (!(IsConnecting || IsConnected)).
					// Keep this code here for completeness of switch.
					break;

				default:
					Trace.WriteLine(TraceEventType.Error, "OnKcpControlEvent: Unhandled KcpControlState \"{0}\"!",
						this.kcpControlState);
					break;
			}
		}

		#endregion KcpControl

		#endregion Event handlers

		#region Backend operations

		/// <summary>
		/// Order matters: a new active device is chosen first, then the error is stored and
		/// ConnectionState recomputed, then RDP and KCP are torn down. The KCP step can block for
		/// up to five seconds in EnsureKcpControlDisconnected.
		/// </summary>
		private void InternalDisconnect(DisconnectionFlags flags, ConnectionError error)
		{
			Trace.WriteLine(TraceEventType.Information, "DeviceEntry : InternalDisconnect");

			if (ReferenceEquals(this.owner.ActiveConnection, this))
			{
				// This device just got deactivated!
				// Does the active connection become last active device.
				// This is typically false if the user wants this device to be closed because its IP-address is not unique etc.
				DeviceEntry deviceToActivate = null;
				// With ActivateLast, the other connected device with the latest activation time
				// wins, e.g. A activated at 10:00 and B at 10:05, both connected, gives B. Without
				// the flag, or with no candidate, the active connection becomes null.
				if ((flags & DisconnectionFlags.ActivateLast) != 0)
				{
					foreach (var device in this.owner.Devices)
					{
						if (!ReferenceEquals(device, this)
							&& device.IsConnected
							&& device.WasActivated
							&& (deviceToActivate == null || device.LastActivationTimestamp > deviceToActivate.LastActivationTimestamp))
						{
							deviceToActivate = device;
						}
					}
				}

				this.owner.ActiveConnection = deviceToActivate;
			}

			LastConnectionError = error;
			// The resulting ConnectionState depends on the last reported KCP type, not on the
			// error.
			SetDisconnectedState();

			if ((flags & DisconnectionFlags.DisconnectRdp) != 0)
			{
				this.owner.FireRdpDisconnectionRequested(this);
			}

			if ((flags & DisconnectionFlags.DisconnectKcp) != 0)
			{
				EnsureKcpControlDisconnected();
			}
			else
			{
				// When the KCP link is not explicitly disconnected, it is still considered gone,
				// so a later Connect request is not blocked.
				this.kcpControlState = KcpControlState.Disconnected;
			}

			HasBadKcpConnection = false;

			// Expected connecting errors are handled by message boxes in other parts of the application,
			// however unexpected need to be reported verbosely.
			if (error.Category != ConnectionErrorCategory.Expected)
			{
				Trace.WriteLine("{0} for device \"{1}\"!", error, ToString());
			}
		}

		/// <summary>
		/// This method constitutes the meat of the ConnectionState to ConnectedKcpType relationship,
		/// and is called after connections are -commanded to be- closed. 
		/// </summary>
		private void SetDisconnectedState()
		{
			// Pendant types map to states as follows: None to None, SmartPad to SmartPad,
			// VirtualRemotePendant to OtherVrp, and any other value to Unknown. Only the OtherVrp
			// case sets otherVrpWasConnected, which GetOtherVrpWasConnected reports.
			switch (this.ConnectedKcpType)
			{
				case KrcEnumTypes.KcpType.None:
					ConnectionState = DeviceConnectionState.None;
					otherVrpWasConnected = false;
					break;

				case KrcEnumTypes.KcpType.SmartPad:
					ConnectionState = DeviceConnectionState.SmartPad;
					otherVrpWasConnected = false;
					break;

				case KrcEnumTypes.KcpType.VirtualRemotePendant:
					ConnectionState = DeviceConnectionState.OtherVrp;
					otherVrpWasConnected = true;
					break;

				default:
					ConnectionState = DeviceConnectionState.Unknown;
					otherVrpWasConnected = false;
					break;
			}
		}

		/// <summary>
		/// This method can be called to make sure connectionability after a KcpControl.Disconnect
		/// </summary>
		private void EnsureKcpControlDisconnected()
		{

			if (this.kcpControlState == KcpControlState.Disconnected)
			{
				return;
			}
			// A disconnect is sent only once; if one is already pending, the method just waits for
			// it.
			if (this.kcpControlState != KcpControlState.DisconnectionPending)
			{
				this.kcpControlState = KcpControlState.DisconnectionPending;
				this.owner.KcpControl.Disconnect(this.BaseAddress);
			}

			// Polls for up to five seconds. Each round runs an empty operation at ApplicationIdle
			// priority, which lets queued dispatcher work of higher priority run so
			// kcpControlState can change, then sleeps 10 ms while still not disconnected.
			var timeoutEntryTime = DateTime.Now + TimeSpan.FromSeconds(5);
			do
			{
				Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new Action(() => {}));
				if (this.kcpControlState != KcpControlState.Disconnected)
				{
					System.Threading.Thread.Sleep(10);
				}
			} while (this.kcpControlState != KcpControlState.Disconnected && DateTime.Now <= timeoutEntryTime);

			if (this.kcpControlState == KcpControlState.Disconnected)
			{
				return;
			}

			// The timeout has expired. Duplicate of error handling at top of OnKcpControlEvent, see there for explanation.
			this.kcpControlState = KcpControlState.Disconnected;
			Trace.WriteLine(TraceEventType.Error, "KcpControl disconnection event not received for device \"{0}\"!", ToString());
		}

		/// <summary>
		/// The basic-info query always starts; the MAC query only when forced or when no address is
		/// available. The next basic query is scheduled in both cases.
		/// </summary>
		private void CheckQueryBasicInfos(bool queryEvenIfValid)
		{
			StartQueryBasicInfos();

			if (queryEvenIfValid || !AvailableFields[MutableDeviceFields.MacAddress])
			{
				this.owner.StartQueryMacAddress(this);
			}

			ScheduleNext(ref this.nextBasicInfosQuery, this.owner.Configuration.QueryBasicInfosInterval);
		}

		/// <summary>
		/// Shared by all instances and read on every state query. Each name here needs a matching
		/// case in OnSyncStateInfoReceived, otherwise its value is read but ignored.
		/// </summary>
		private static readonly List<DataIdentifier> stateInfoIdentifiers = new List<DataIdentifier>
		{
			new DataIdentifier { Name = varNameModeOp },
			new DataIdentifier { Name = varNameProState0 },
			new DataIdentifier { Name = varNameProState1 },
			new DataIdentifier { Name = varNameProIp1Name },
			new DataIdentifier { Name = varNameDrivesReady },
			new DataIdentifier { Name = varNameCanDrive },
			new DataIdentifier { Name = varNameKcpType },
		};

		/// <summary>
		/// Returns without rescheduling while a query is pending, so every timer tick checks again
		/// until the callback clears the flag. Each query gets its own facade: the callback
		/// disposes it on success, this method disposes it when BeginRead throws, in which case the
		/// pending flag stays false.
		/// </summary>
		private void QueryStateInfos()
		{
			if (IsStateInfosQueryPending)
			{
				return;
			}

			var dataAccess = new DataAccessFacade(new BelneVel.Contracts.DeviceInfoService.DeviceInfo { BaseAddress = BaseAddress.ToString() });
			try
			{
				dataAccess.BeginRead(stateInfoIdentifiers, OnStateInfoReceived, dataAccess);
				IsStateInfosQueryPending = true;
			}
			catch (OnlineServiceFaultException)
			{
				OnStateInfosFailed();
				dataAccess.Dispose();
			}
			catch (Exception ex)
			{
				Trace.WriteException(ex, false, "DataAccessFacade.BeginRead() failed for device \"{0}\"!", ToString());
				OnStateInfosFailed();
				dataAccess.Dispose();
			}

			ScheduleNext(ref this.nextStateInfosQuery, this.owner.Configuration.QueryStateInfosInterval);
		}

		private void SetStateInfosInvalid()
		{
			// Returns early when state infos are already invalid, so repeated calls raise no
			// change notifications. ConnectedKcpType is not reset here.
			if (!AvailableFields[MutableDeviceFields.StateInfos])
			{
				return;
			}

			OperationMode = KrcEnumTypes.OperationMode.Unknown;
			this.submitInterpreterInfo.State = KrcEnumTypes.ProState.Unknown;
			this.robotInterpreterInfo.State = KrcEnumTypes.ProState.Unknown;
			ProgramName = null;
			DrivesReady = false;
			CanDrive = false;
			SetFieldAvailable(MutableDeviceFields.StateInfos, false);
		}

		private void ScheduleNext(ref DateTime nextQuery, TimeSpan interval)
		{
			bool firstQuery = nextQuery == DateTime.MinValue;

			double intervalMsec = interval.TotalMilliseconds;
			double maxJitter = intervalMsec * this.owner.Configuration.QueryJitterFactor;
	
			// The jitter is uniform in [-maxJitter, +maxJitter]; e.g. a 10 s interval with factor
			// 0.1 gives the next query 9 to 11 s from now.
			double jitterMsec = -maxJitter + 2 * this.owner.Random.NextDouble() * maxJitter;
			nextQuery = DateTime.Now + interval + TimeSpan.FromMilliseconds(jitterMsec);

			// Heuristic: Consider interval is much higher than the time to connect to tick;
			// the time to the first query is 50% to 150% the set interval to randomly desynch devices. 
			if (firstQuery)
			{
				// The first query is additionally shifted by between -50 % and +50 % of the
				// interval, so with the example above it falls 4 to 16 s from now.
				double initialDelayToPreventDeviceSynching = intervalMsec * this.owner.Random.NextDouble() - intervalMsec / 2.0;
				nextQuery += TimeSpan.FromMilliseconds(initialDelayToPreventDeviceSynching);
			}
		}

		internal void QueryCredentials()
		{
			// Credentials set by the user or already obtained are never replaced here.
			if (this.credentialsProvidedByUser || this.HasRdpCredentials)
			{
				return;
			}

			// There is no possibility to retrieve these values via file system so we query them via a shared folder.
			// Obsolete versions (8.2) do not use the shared folder and thus, the share won't be found.
			// Nevertheless, this mechanism is needed to support 8.5 releases for device online access and thus, 8.2
			// versions will signal successful query by the device information service. Still, 8.2 version contains no
			// usable info about RDP credentials, so don't bother...
			if (this.ReleaseVersion != null)
			{
				// Skipped when both Major <= 8 and Minor <= 2, e.g. 8.2; 8.5 and an unknown (null)
				// version go on to query.
				if (this.ReleaseVersion.Major <= 8 && this.ReleaseVersion.Minor <= 2)
				{
					return;
				}
			}

			string user, pass;
			if (!this.owner.TryGetCredentialsFromDevice(this, out user, out pass))
			{
				return;
			}

			rdpUserName = user;
			// Only the encrypted form of the fetched password is kept; credentialsProvidedByUser
			// stays false.
			rdpPasswordEncrypted = this.owner.RdpEncryption.EncryptStringBase64(pass);
		}

		public void ConnectUsbDevice(UsbDevice device, RdpSessionControl rdpSession)
		{
			Trace.WriteLine(TraceEventType.Information, "RdpSessionControl: Connecting " + device.SerialNumber + "|" + device.DriveLetter + " ");
			// Releases with Major <= 8 and Minor < 6, e.g. 8.5, get a virtual-channel message.
			// Others, including an unknown version, go through KcpControl with a client share path
			// built from the drive letter without its colon, e.g. "E:" gives \\tsclient\E.
			if (this.ReleaseVersion != null && (this.ReleaseVersion.Major <= 8 && this.ReleaseVersion.Minor < 6))
			{
				rdpSession.SendVCMessage(new AddUsbDeviceMessage(device));
			}
			else
			{
				this.owner.KcpControl.ConnectUSBDevice(@"\\tsclient\" + device.DriveLetter.Replace(":", string.Empty),device.SerialNumber);
			}
			this.ConnectedUsbDevices.Add(device);
		}
		public void DisconnectUsbDevice(UsbDevice device, RdpSessionControl rdpSession)
		{
			Trace.WriteLine(TraceEventType.Information, "RdpSessionControl: Disconnecting " + device.SerialNumber + "|" + device.DriveLetter + " ");
			// Uses the same version split as ConnectUsbDevice, so a device is removed through the
			// same channel it was added through.
			if (this.ReleaseVersion != null && (this.ReleaseVersion.Major <= 8 && this.ReleaseVersion.Minor < 6))
			{
				rdpSession.SendVCMessage(new RemoveUsbDeviceMessage(device));
			}
			else
			{
				this.owner.KcpControl.DisconnectUSBDevice(@"\\tsclient\" + device.DriveLetter.Replace(":", string.Empty), device.SerialNumber);
			}
			this.ConnectedUsbDevices.Remove(device);
		}

        public bool GetOtherVrpWasConnected()
        {
            return otherVrpWasConnected;
        }
        #endregion Backend operations

		#region Fields

		private const string varNameModeOp = "$mode_op";
		private const string varNameProState0 = "$pro_state0";
		private const string varNameProState1 = "$pro_state1";
		private const string varNameProIp1Name = "$pro_ip1.name_c[]";
		private const string varNameDrivesReady = "$peri_rdy";
		private const string varNameCanDrive = "$could_start_motion";
		private const string varNameKcpType = "$kcp_type";
		/// <summary>
		/// Prefixes recognised by ProcessMessageData in virtual-channel data.
		/// </summary>
		private const string KEY = "KEY_";
		private const string MODE_OP = "MODE_OP_";

		private DeviceRepository owner;
		private string rdpUserName;
		private string rdpPasswordEncrypted;
		private PhysicalAddress macAddress;
		private KrcEnumTypes.OperationMode operationMode;
		private string programName;
		private bool drivesReady;
		private bool canDrive;
		private KrcEnumTypes.KcpType kcpType;
		private bool queryStateInfosPending;
		private DeviceConnectionState connectionState;
		private bool otherVrpWasConnected;
		private ConnectionError lastConnectionError;
		/// <summary>
		/// Tracks the KCP link separately from connectionState; OnKcpControlEvent advances it, and
		/// Connect requests are accepted only while it is Disconnected.
		/// </summary>
		private KcpControlState kcpControlState;
		private bool badKcpConnection;
		/// <summary>
		/// Set by SetRdpCredentials so that QueryCredentials leaves user-supplied credentials
		/// untouched.
		/// </summary>
		private bool credentialsProvidedByUser;
		private readonly InterpreterInfo submitInterpreterInfo = new InterpreterInfo("Submit");
		private readonly InterpreterInfo robotInterpreterInfo = new InterpreterInfo("Robot");
		/// <summary>
		/// MinValue marks a query as never scheduled, which ScheduleNext treats as the first query.
		/// </summary>
		private DateTime nextBasicInfosQuery = DateTime.MinValue;
		private DateTime nextStateInfosQuery = DateTime.MinValue;
		/// <summary>
		/// MinValue means never activated; see WasActivated.
		/// </summary>
		private DateTime lastActivation = DateTime.MinValue;
		private DateTime lastUsage = DateTime.MinValue;

		#endregion Fields

		#region Nested types

		[Flags]
		private enum DisconnectionFlags
		{
			None = 0,
			DisconnectRdp = 1,
			DisconnectKcp = 2,
			ActivateLast = 4,
			/// <summary>
			/// All sets every bit, including ActivateLast, so clearing DisconnectKcp from it still
			/// keeps RDP teardown and reactivation of the last device.
			/// </summary>
			All = 255,
		}

		/// <summary>
		/// Normal progression is Disconnected, ConnectPending, SetActivePending, Connected;
		/// DisconnectionPending lasts from a sent Disconnect until the disconnection event or the
		/// timeout in EnsureKcpControlDisconnected.
		/// </summary>
		private enum KcpControlState
		{
			Disconnected = 0,
			ConnectPending = 1,
			SetActivePending = 2,
			Connected = 3,
			DisconnectionPending = 4,
		}

		#endregion Nested types
    }
}
