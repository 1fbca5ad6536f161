using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Threading;
using BelneVel.Common.Tracing;
using BelneVel.Vrp.Base;
using BelneVel.Vrp.Interfaces;
using BelneVel.Vrp.KcpControl;

namespace BelneVel.Vrp.Repository
{
	/// <summary>
	/// The devices the pendant connects to: their entries and groups, the one active connection,
	/// the pendant control connection and the RDP requests the session view carries out.
	/// </summary>
	public class DeviceRepository : IDeviceRepository, IDisposable
	{
		private readonly ObservableCollection<DeviceEntry> devices = new ObservableCollection<DeviceEntry>();

		private readonly Dispatcher dispatcher;

		private DispatcherTimer updateTimer;

		private DeviceEntry activeConnection;

		private bool isPollingEnabled = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceRepository"/> class with the devices of
		/// <paramref name="configuration"/>; it belongs to the calling (UI) thread.
		/// </summary>
		public DeviceRepository(PrettyTraceSource trace, DeviceRepositoryConfiguration configuration, KcpControlClient kcpControl)
		{
			this.Trace = trace;
			this.Configuration = configuration;
			this.KcpControl = kcpControl;
			this.Random = new Random();
			// The product's key is not known here: a key of this run, so only credentials entered in this run decrypt.
			// 16 bytes: a 128-bit AES key.
			var rdpKey = new byte[16];
			RandomNumberGenerator.Create().GetBytes(rdpKey);
			this.RdpEncryption = new SimpleStringEncryption(rdpKey);
			this.dispatcher = Dispatcher.CurrentDispatcher;
			this.GroupCollection = new DeviceGroupCollection(configuration.MaxDeviceGroups);

			foreach (var config in configuration.Devices.Where(d => d.IsValid))
			{
				this.devices.Add(new DeviceEntry(this, config));
			}
			this.GroupCollection.BuildFromDevices(this.devices);

			this.KcpControl.KcpControlEvent += this.OnKcpControlEvent;
		}

		public event EventHandler<DeviceEventArgs> DeviceConnectionStateChanged;

		public event EventHandler<DeviceEventArgs> RdpConnectionRequested;

		public event EventHandler<DeviceEventArgs> RdpDisconnectionRequested;

		public event EventHandler<DeviceEventArgs> RdpActivate;

		public event EventHandler RepositoryDisposing;

		public PrettyTraceSource Trace { get; private set; }

		public DeviceRepositoryConfiguration Configuration { get; private set; }

		public KcpControlClient KcpControl { get; private set; }

		public Random Random { get; private set; }

		public SimpleStringEncryption RdpEncryption { get; private set; }

		public ObservableCollection<DeviceEntry> Devices
		{
			get { return this.devices; }
		}

		public DeviceGroupCollection GroupCollection { get; private set; }

		/// <summary>
		/// Gets or sets the device whose session has the focus; setting another device asks the
		/// session view to bring its session to the front.
		/// </summary>
		public DeviceEntry ActiveConnection
		{
			get { return this.activeConnection; }
			set
			{
				if (ReferenceEquals(this.activeConnection, value))
				{
					return;
				}

				this.activeConnection = value;
				if (value != null)
				{
					this.RdpActivate?.Invoke(this, new DeviceEventArgs(value));
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the devices read their infos periodically.
		/// </summary>
		public bool IsPollingEnabled
		{
			get { return this.isPollingEnabled; }
			set
			{
				if (this.isPollingEnabled == value)
				{
					return;
				}

				this.isPollingEnabled = value;
				foreach (var device in this.devices.ToArray())
				{
					device.OnIsPollingEnabledChanged();
				}
			}
		}

		public Version MinimalReleaseVersion
		{
			get { return this.Configuration.MinimalReleaseVersion; }
		}

		public int MaxDeviceGroups
		{
			get { return this.Configuration.MaxDeviceGroups; }
		}

		IEnumerable<DeviceEntryBase> IDeviceRepository.Devices
		{
			get { return this.devices; }
			set { this.SetDevices(value); }
		}

		/// <summary>
		/// Starts the periodic update of the devices (once a second).
		/// </summary>
		public void Start()
		{
			if (this.updateTimer != null)
			{
				return;
			}

			this.updateTimer = new DispatcherTimer(TimeSpan.FromSeconds(1), DispatcherPriority.Background,
				(s, e) => this.OnUpdateTimer(), this.dispatcher);
			this.updateTimer.Start();
		}

		internal void OnUpdateTimer()
		{
			foreach (var device in this.devices.ToArray())
			{
				device.OnUpdateTimer();
			}
		}

		internal void FireDeviceConnectionStateChanged(DeviceEntry device)
		{
			this.DeviceConnectionStateChanged?.Invoke(this, new DeviceEventArgs(device));
		}

		internal void FireRdpConnectionRequested(DeviceEntry device)
		{
			this.RdpConnectionRequested?.Invoke(this, new DeviceEventArgs(device));
		}

		internal void FireRdpDisconnectionRequested(DeviceEntry device)
		{
			this.RdpDisconnectionRequested?.Invoke(this, new DeviceEventArgs(device));
		}

		/// <summary>
		/// Reads the RDP logon the controller offers, through the pendant control connection.
		/// </summary>
		internal bool TryGetCredentialsFromDevice(DeviceEntry device, out string userName, out string password)
		{
			return this.KcpControl.TryGetRdpServerCredentials(out userName, out password);
		}

		/// <summary>
		/// Asks the device's MAC address by ARP in the background (for wake on LAN); the answer is
		/// handed to the device on the UI thread.
		/// </summary>
		internal void StartQueryMacAddress(DeviceEntry device)
		{
			IPAddress address = device.BaseAddress;
			ArpAnswerCallback answer = (ip, mac, error) => this.dispatcher.BeginInvoke((Action)(() =>
			{
				if (error != null)
				{
					this.Trace.WriteLine(System.Diagnostics.TraceEventType.Verbose,
						"No MAC address for {0}: {1}", ip, error.Message);
				}
				else if (this.devices.Contains(device))
				{
					device.OnMacAddressReceived(mac);
				}
			}));

			Task.Run(() =>
			{
				try
				{
					byte[] mac = new byte[6];
					int length = mac.Length;
					int result = SendARP(BitConverter.ToInt32(address.GetAddressBytes(), 0), 0, mac, ref length);
					if (result != 0)
					{
						answer(address, null, new NetworkInformationException(result));
						return;
					}
					answer(address, new PhysicalAddress(mac.Take(length).ToArray()), null);
				}
				catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
				{
					answer(address, null, e);
				}
			});
		}

		/// <summary>
		/// Disconnects every device and stops the updates.
		/// </summary>
		public void Dispose()
		{
			this.RepositoryDisposing?.Invoke(this, EventArgs.Empty);
			if (this.updateTimer != null)
			{
				this.updateTimer.Stop();
				this.updateTimer = null;
			}
			this.KcpControl.KcpControlEvent -= this.OnKcpControlEvent;
			this.RdpEncryption.Dispose();
		}

		private void SetDevices(IEnumerable<DeviceEntryBase> newDevices)
		{
			var list = newDevices.ToList();
			foreach (var old in this.devices.Where(d => list.All(n => !n.BaseAddress.Equals(d.BaseAddress))).ToArray())
			{
				if (ReferenceEquals(this.activeConnection, old))
				{
					this.activeConnection = null;
				}
				this.devices.Remove(old);
			}

			int index = 0;
			foreach (var source in list)
			{
				var entry = this.devices.FirstOrDefault(d => d.BaseAddress.Equals(source.BaseAddress))
					?? new DeviceEntry(this, new DeviceEntryConfiguration
					{
						BaseAddressString = source.BaseAddress.ToString(),
						HostName = source.HostName,
						DeviceName = source.DeviceName,
						SerialNumber = source.SerialNumber,
						ReleaseType = source.ReleaseType,
						ReleaseVersionString = source.ReleaseVersion != null ? source.ReleaseVersion.ToString() : null,
					});
				entry.GroupName = source.GroupName;
				int current = this.devices.IndexOf(entry);
				if (current < 0)
				{
					this.devices.Insert(index, entry);
				}
				else if (current != index)
				{
					this.devices.Move(current, index);
				}
				index++;
			}

			this.Configuration.Devices.Clear();
			this.Configuration.Devices.AddRange(this.devices.Select(d => new DeviceEntryConfiguration
			{
				BaseAddressString = d.BaseAddress.ToString(),
				GroupName = d.GroupName,
				HostName = d.HostName,
				DeviceName = d.DeviceName,
				SerialNumber = d.SerialNumber,
				ReleaseType = d.ReleaseType,
				ReleaseVersionString = d.ReleaseVersion != null ? d.ReleaseVersion.ToString() : null,
			}));
			this.GroupCollection.BuildFromDevices(this.devices);
		}

		private void OnKcpControlEvent(object sender, KcpControlEventArgs e)
		{
			this.dispatcher.BeginInvoke((Action)(() =>
			{
				var targets = e.Address != null
					? this.devices.Where(d => d.BaseAddress.Equals(e.Address))
					: this.activeConnection != null ? new[] { this.activeConnection } : Enumerable.Empty<DeviceEntry>();
				foreach (var device in targets.ToArray())
				{
					device.OnKcpControlEvent(e.EventType);
				}
			}));
		}

		[DllImport("iphlpapi.dll", ExactSpelling = true)]
		private static extern int SendARP(int destIp, int srcIp, byte[] macAddr, ref int physicalAddrLen);
	}
}
