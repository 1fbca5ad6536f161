namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
	using Syritia.ObjectStore.DomainObjects;
	using BelneVel.Atoms.Device;

	/// <summary> Wrapper for ControllerInfo to abstract from the concrete implementation </summary>
	public readonly struct ControllerDto
	{
		/// <param name="identifier"></param>
		/// <param name="activeDevices"></param>
		/// <param name="options"></param>
		/// <param name="displayName"></param>
		/// <param name="type"></param>
		/// <param name="controllerFirmwareVersion"></param>
		public ControllerDto(string identifier, IDomainObjectList<IActiveDevice> activeDevices, IDomainObjectList<IOptionDescription> options, string displayName, string type, string controllerFirmwareVersion)
		{
			// This is a readonly struct holding references, so the device and option lists are
			// shared with the caller rather than copied.
			Identifier = identifier;
			ActiveDevices = activeDevices;
			Options = options;
			DisplayName = displayName;
			ControllerType = type;
			FirmwareVersion = controllerFirmwareVersion;
		}

		/// <summary>
		/// Defaults to null when the struct is created with its parameterless constructor.
		/// </summary>
		public IDomainObjectList<IActiveDevice> ActiveDevices { get; }

		public string ControllerType { get; }

		public string DisplayName { get; }

		/// <summary>
		/// Filled from the controllerFirmwareVersion argument. ControllerType above is filled from
		/// the type argument.
		/// </summary>
		public string FirmwareVersion { get; }

		public string Identifier { get; }

		public IDomainObjectList<IOptionDescription> Options { get; }
	}
}
