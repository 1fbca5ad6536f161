using BelneVel.SafetyBusconfigService.Infrastructure.SafetyBusDescription;
using BelneVel.SafetyConfig.Common.SafeDevSaf;
using System.Linq;

namespace BelneVel.RuntimeTools.SafetyParameterViewer.SafeDev
{
	/// <summary>
	/// Defines the view model for a safety configuration safdev file of type <see cref="SafeDevice2"/>.
	/// </summary>
	/// <seealso cref="SafeDeviceViewModel" />
	public class SafeDevice2ViewModel : SafeDeviceViewModel
	{
		/// <summary>
		/// The safe device
		/// </summary>
		private readonly SafeDevice2 safeDevice;

		/// <summary>
		/// Initializes a new instance of the <see cref="SafeDevice2ViewModel"/> class.
		/// </summary>
		/// <param name="safeDevice">The safe device.</param>
		/// <param name="safetyBusDescriptionProvider">The safety bus description provider.</param>
		public SafeDevice2ViewModel(SafeDevice2 safeDevice,
			ISafetyBusDescriptionProvider safetyBusDescriptionProvider)
		{
			// Must be assigned before the descriptions are built, because GetDevices reads
			// DeviceGuid from this field.
			this.safeDevice = safeDevice;

			// Each bus device using this GUID becomes e.g. "Desc (VendorId: 1, ProductId: 2)"; two
			// matches give "A (VendorId: 1, ProductId: 2), B (VendorId: 3, ProductId: 4)", and no
			// match gives an empty string.
			var descList = GetDevices(safetyBusDescriptionProvider, this.safeDevice.DeviceGuid).Select(deviceWithId => $"{deviceWithId.Description} (VendorId: {deviceWithId.VendorId}, ProductId: {deviceWithId.ProductId})").ToList();
			// Computed only here, so a later change of Id neither recomputes Descriptions nor
			// notifies for it.
			Descriptions = string.Join(", ", descList);
		}

		/// <summary>
		/// Gets or sets the ID.
		/// </summary>
		/// <value>
		/// The ID.
		/// </value>
		public System.Guid Id
		{
			get { return safeDevice.DeviceGuid; }
			set
			{
				// Every setter in this class returns early on an unchanged value, so
				// PropertyChanged fires only for real changes.
				if (safeDevice.DeviceGuid == value)
				{
					return;
				}

				safeDevice.DeviceGuid = value;
				OnPropertyChanged(nameof(Id));
			}
		}

		/// <summary>
		/// Gets or sets the safety ID -> SafetyIoDeviceId
		/// </summary>
		/// <value>
		///	The safety ID.
		/// </value>
		public ushort SafetyId
		{
			get { return safeDevice.SafetyId; }
			set
			{
				if (safeDevice.SafetyId == value)
				{
					return;
				}

				safeDevice.SafetyId = value;
				OnPropertyChanged(nameof(SafetyId));
			}
		}

		/// <summary>
		/// Gets or sets the type of the safe device.
		/// </summary>
		/// <value>
		/// The type.
		/// </value>
		public byte Type
		{
			get { return safeDevice.Type; }
			set
			{
				if (safeDevice.Type == value)
				{
					return;
				}

				safeDevice.Type = value;
				OnPropertyChanged(nameof(Type));
				// TypeString is derived from Type, so both must be notified or the displayed text
				// goes stale.
				OnPropertyChanged(nameof(TypeString));
			}
		}

		/// <summary>
		/// Gets the type as string.
		/// </summary>
		/// <value>
		/// The type as a string.
		/// </value>
		public string TypeString
		{
			get
			{
				// Only codes 0 to 3 have names; any other byte, e.g. 7, shows "unknown" instead of
				// failing.
				switch (Type)
				{
					case 0:
						return "normal device";
					case 1:
						return "own controller";
					case 2:
						return "master controller";
					case 3:
						return "slave controller";
					default:
						return "unknown";
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether operator protection is set.
		/// </summary>
		/// <value>
		/// <c>true</c> if operator protection is set; otherwise, <c>false</c>.
		/// </value>
		public bool OperatorProtection
		{
			get { return safeDevice.OperatorProtection; }
			set
			{
				if (safeDevice.OperatorProtection == value)
				{
					return;
				}
				safeDevice.OperatorProtection = value;
				OnPropertyChanged(nameof(OperatorProtection));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is connected.
		/// </summary>
		/// <value>
		///   <c>true</c> if connected; otherwise, <c>false</c>.
		/// </value>
		public bool Connected
		{
			get { return safeDevice.Connected; }
			set
			{
				if (safeDevice.Connected == value)
				{
					return;
				}
				safeDevice.Connected = value;
				OnPropertyChanged(nameof(Connected));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether emergency stop is set.
		/// </summary>
		/// <value>
		///   <c>true</c> if emergency stop is set; otherwise, <c>false</c>.
		/// </value>
		public bool EmergencyStop
		{
			get { return safeDevice.EmergencyStop; }
			set
			{
				if (safeDevice.EmergencyStop == value)
				{
					return;
				}
				safeDevice.EmergencyStop = value;
				OnPropertyChanged(nameof(EmergencyStop));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the RoboTeam flag is set.
		/// </summary>
		/// <value>
		///   <c>true</c> if roboTeam; otherwise, <c>false</c>.
		/// </value>
		public bool RoboTeam
		{
			get { return safeDevice.RoboTeam; }
			set
			{
				if (safeDevice.RoboTeam == value)
				{
					return;
				}
				safeDevice.RoboTeam = value;
				OnPropertyChanged(nameof(RoboTeam));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is a safe controller for the robots in the workspace.
		/// </summary>
		/// <value>
		///   <c>true</c> if roboTeam; otherwise, <c>false</c>.
		/// </value>
		public bool RoboTeamMaster
		{
			get { return safeDevice.RoboTeamMaster; }
			set
			{
				if (safeDevice.RoboTeamMaster == value)
				{
					return;
				}
				safeDevice.RoboTeamMaster = value;
				OnPropertyChanged(nameof(RoboTeamMaster));
			}
		}
	}
}
