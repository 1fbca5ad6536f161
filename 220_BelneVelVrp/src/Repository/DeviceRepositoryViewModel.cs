using System;
using System.Collections;
using System.Linq;
using System.Windows;
using BelneVel.Common.Tracing;
using BelneVel.Common.ViewModel;
using BelneVel.Vrp.Interfaces;
using BelneVel.Vrp.KcpControl;

namespace BelneVel.Vrp.Repository
{
	/// <summary>
	/// View model component of the session views: holds the <see cref="DeviceRepository"/> (offered
	/// to the other view models as <see cref="IDeviceRepository"/>) and the main window's USB and
	/// window message notifiers.
	/// </summary>
	public class DeviceRepositoryViewModel : ViewModelBase, IServiceProvider
	{
		/// <summary>The configuration section of the device list.</summary>
		public const string DevicesSectionName = "BelneVel.Vrp.Devices";

		/// <summary>The configuration section of the RDP credentials.</summary>
		public const string CredentialsSectionName = "BelneVel.Vrp.RdpCredentials";

		private DeviceRepository repository;

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceRepositoryViewModel"/> class.
		/// </summary>
		public DeviceRepositoryViewModel()
			: base("DeviceRepository")
		{
		}

		/// <summary>
		/// Gets the device repository; created on first use from the component's configuration.
		/// </summary>
		public DeviceRepository Repository
		{
			get
			{
				if (this.repository == null)
				{
					var trace = TraceSourceFactory.GetSource(PredefinedTraceSource.Application);
					this.repository = new DeviceRepository(trace, this.ReadConfiguration(), new KcpControlClient(trace));
				}

				return this.repository;
			}
		}

		/// <summary>
		/// Gets the USB drive notifier (the main window), or null without one.
		/// </summary>
		public IUsbDeviceChangeNotifier UsbChangeNotifier
		{
			get { return Application.Current?.MainWindow as IUsbDeviceChangeNotifier; }
		}

		/// <summary>
		/// Gets the window message notifier (the main window), or null without one.
		/// </summary>
		public IWndProcNotifier WndProcNotifier
		{
			get { return Application.Current?.MainWindow as IWndProcNotifier; }
		}

		/// <inheritdoc/>
		object IServiceProvider.GetService(Type serviceType)
		{
			return serviceType == typeof(IDeviceRepository) ? this.Repository : null;
		}

		/// <inheritdoc/>
		protected override void OnConnected()
		{
			base.OnConnected();
			this.Repository.Start();
		}

		/// <inheritdoc/>
		protected override void OnDispose()
		{
			if (this.repository != null)
			{
				this.repository.Dispose();
				this.repository = null;
			}

			base.OnDispose();
		}

		private DeviceRepositoryConfiguration ReadConfiguration()
		{
			var configuration = new DeviceRepositoryConfiguration();
			var service = this.ConfigurationService;
			if (service != null)
			{
				configuration.Devices.AddRange(Items<DeviceEntryConfiguration>(service.ReadConfiguration(DevicesSectionName)));
				configuration.Credentials.AddRange(Items<RDPCredentialsConfiguration>(service.ReadConfiguration(CredentialsSectionName)));
			}

			return configuration;
		}

		private static T[] Items<T>(object section)
		{
			var items = section as IEnumerable;
			return items != null ? items.OfType<T>().ToArray() : new T[0];
		}
	}
}
