using BelneVel.SafetyBusconfigService.Infrastructure.SafetyBusDescription;
using BelneVel.SafetyConfig.Common.SafeDevSaf;
using System;
using System.Linq;

namespace BelneVel.RuntimeTools.SafetyParameterViewer.SafeDev
{
	/// <summary>
	/// Defines the view model for a safety configuration safdev file of type <see cref="SafeDevice3"/>.
	/// </summary>
	/// <seealso cref="SafeDeviceViewModel" />
	public class SafeDevice3ViewModel : SafeDeviceViewModel
	{
		/// <summary>
		/// The safe device
		/// </summary>
		private readonly SafeDevice3 safeDevice;

		/// <summary>
		/// Initializes a new instance of the <see cref="SafeDevice3ViewModel"/> class.
		/// </summary>
		/// <param name="safeDevice">The safe device.</param>
		/// <param name="safetyBusDescriptionProvider">The safety bus description provider.</param>
		public SafeDevice3ViewModel(SafeDevice3 safeDevice, ISafetyBusDescriptionProvider safetyBusDescriptionProvider)
		{
			// Must be assigned before the descriptions are built, because GetDevices reads
			// DeviceGuid from this field.
			this.safeDevice = safeDevice;

			// Each matching bus device becomes "Description (VendorId: v, ProductId: p)"; several
			// are joined with ", ", and none gives an empty string.
			var descList = GetDevices(safetyBusDescriptionProvider, this.safeDevice.DeviceGuid).Select(deviceWithId => $"{deviceWithId.Description} (VendorId: {deviceWithId.VendorId}, ProductId: {deviceWithId.ProductId})").ToList();
			// Computed only once; changing Id later does not refresh Descriptions.
			Descriptions = string.Join(", ", descList);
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
		/// Gets or sets the ID -> ExternalSafetyDeviceId
		/// </summary>
		/// <value>
		/// The ID.
		/// </value>
		public Guid Id
		{
			get { return safeDevice.DeviceGuid; }
			set
			{
				if (safeDevice.DeviceGuid == value)
				{
					return;
				}

				safeDevice.DeviceGuid = value;
				OnPropertyChanged(nameof(Id));
			}
		}

		/// <summary>
		/// Gets or sets the length of the input. -> InputFieldLength
		/// </summary>
		/// <value>
		/// The length of the input.
		/// </value>
		public ushort InputLength
		{
			get { return safeDevice.InputLength; }
			set
			{
				if (safeDevice.InputLength == value)
				{
					return;
				}

				safeDevice.InputLength = value;
				OnPropertyChanged(nameof(InputLength));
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
		/// Gets or sets the length of the output. -> OuputFieldLength
		/// </summary>
		/// <value>
		/// The length of the output.
		/// </value>
		public ushort OutputLength
		{
			get { return safeDevice.OutputLength; }
			set
			{
				if (safeDevice.OutputLength == value)
				{
					return;
				}

				safeDevice.OutputLength = value;
				OnPropertyChanged(nameof(OutputLength));
			}
		}

		/// <summary>
		/// Gets or sets the reserved1.
		/// </summary>
		/// <value>
		/// The reserved1.
		/// </value>
		public string Reserved1
		{
			// Shown as uppercase hex of at least two digits, e.g. 10 becomes "0A".
			get { return $"{safeDevice.Reserved1:X2}"; }
			// Read-only in effect: values entered in the view are discarded and the stored value
			// is kept.
			set { }
		}

		/// <summary>
		/// Gets or sets the reserved2.
		/// </summary>
		/// <value>
		/// The reserved2.
		/// </value>
		public string Reserved2
		{
			get
			{
				var hexString = new System.Text.StringBuilder();
				// Bytes come in the machine's byte order, which is little-endian on x86 and x64
				// Windows; a 16-bit value 0x1234 would show as "34 12".
				byte[] bytes = BitConverter.GetBytes(safeDevice.Reserved2);
				foreach (byte arr in bytes)
				{
					hexString.AppendFormat("{0:X2} ", arr);
				}
				// Removes the trailing space from the loop; the guard avoids setting Length to -1,
				// which throws.
				if (hexString.Length != 0)
				{
					hexString.Length--;
				}

				return hexString.ToString();
			}
			// Edits are discarded; the field is only displayed.
			set { }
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

		/// <summary>
		/// Gets or sets the safety ID -> SafedevDeviceId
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
				// TypeString depends on Type, so both are notified.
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
				// Codes outside 0 to 3 display as "unknown".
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
	}
}
