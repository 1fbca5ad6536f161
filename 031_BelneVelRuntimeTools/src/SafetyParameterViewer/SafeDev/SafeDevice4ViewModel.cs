using BelneVel.SafetyBusconfigService.Infrastructure.SafetyBusDescription;
using BelneVel.SafetyConfig.Common.SafeDevSaf;
using System;
using System.Linq;

namespace BelneVel.RuntimeTools.SafetyParameterViewer.SafeDev
{
	/// <summary>
	/// Defines the view model for a safety configuration safdev file of type <see cref="SafeDevice4"/>.
	/// </summary>
	/// <seealso cref="SafeDeviceViewModel" />
	public class SafeDevice4ViewModel : SafeDeviceViewModel
	{
		/// <summary>
		/// The safe device
		/// </summary>
		private readonly SafeDevice4 safeDevice;

		/// <summary>
		/// Initializes a new instance of the <see cref="SafeDevice4ViewModel"/> class.
		/// </summary>
		/// <param name="safeDevice">The safe device.</param>
		/// <param name="safetyBusDescriptionProvider">The safety bus description provider.</param>
		public SafeDevice4ViewModel(SafeDevice4 safeDevice, ISafetyBusDescriptionProvider safetyBusDescriptionProvider)
		{
			// Must be set before GetDevices, which reads DeviceGuid from this field.
			this.safeDevice = safeDevice;

			// Formats each matching bus device as "Description (VendorId: v, ProductId: p)"; no
			// match yields an empty list.
			var descList = GetDevices(safetyBusDescriptionProvider, this.safeDevice.DeviceGuid).Select(deviceWithId => $"{deviceWithId.Description} (VendorId: {deviceWithId.VendorId}, ProductId: {deviceWithId.ProductId})").ToList();
			// Joined with ", " once here; a later Id change does not refresh it.
			Descriptions = string.Join(", ", descList);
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
		/// Gets or sets the safety ID -> SafedevDeviceId.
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
				// TypeString is derived from Type, so it is notified as well.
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
				// Any value other than 0 to 3 shows "unknown".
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
		/// Gets or sets the f parameter flag1.
		/// </summary>
		/// <value>
		/// The f parameter flag1.
		/// </value>
		public byte FParamFlag1
		{
			// Bindings use the name FParamFlag1, while the underlying field is FPrmFlag1.
			get { return safeDevice.FPrmFlag1; }
			set
			{
				if (safeDevice.FPrmFlag1 == value)
				{
					return;
				}

				safeDevice.FPrmFlag1 = value;
				OnPropertyChanged(nameof(FParamFlag1));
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
		/// Gets or sets the reserved.
		/// </summary>
		/// <value>
		/// The reserved.
		/// </value>
		public string Reserved
		{
			get
			{
				var hexString = new System.Text.StringBuilder();
				// Byte order follows the machine, little-endian on x86 and x64, so the lowest byte
				// is shown first.
				byte[] bytes = BitConverter.GetBytes(safeDevice.Reserved);
				foreach (byte arr in bytes)
				{
					hexString.AppendFormat("{0:X2} ", arr);
				}
				if (hexString.Length != 0)
				{
					// Drops the trailing separator; the guard keeps Length from becoming -1, which
					// would throw.
					hexString.Length--;
				}

				return hexString.ToString();
			}
			// Input is discarded; the reserved value is shown but never changed here.
			set { }
		}
	}
}
