namespace BelneVel.SignalConnection.Common
{
	/// <summary>
	///     Specify the type of the channel.
	/// </summary>
	public enum Fieldbus
	{
		/// <summary>
		///     Specifies a channel of an unknown type.
		/// </summary>
		Unknown,

		/// <summary>
		///     Specifies a channel of the Profinet type.
		/// </summary>
		Profinet,

		/// <summary>
		///     Specifies a channel of the Ethercat type.
		/// </summary>
		Ethercat,

		/// <summary>
		///     Specifies a channel of the Interbus type.
		/// </summary>
		Interbus,

		/// <summary>
		///     Specifies a channel of the Profibus type for a master.
		/// </summary>
		ProfibusMaster,

		/// <summary>
		///     Specifies a channel of the Profibus type for a slave.
		/// </summary>
		ProfibusSlave,

		/// <summary>
		///     Specifies a channel of the Ecan type for the primary interface.
		/// </summary>
		EL6692Primary,

		/// <summary>
		///     Specifies a channel of the Ecan type for the secondary interface.
		/// </summary>
		EL6692Secondary,

		/// <summary>
		///     Specifies a channel of the Flexray type for the primary interface.
		/// </summary>
		EL6695Primary,

		/// <summary>
		///     Specifies a channel of the Flexray type for the secondary interface.
		/// </summary>
		EL6695Secondary,

		/// <summary>
		///     Specifies a channel of the Varan type.
		/// </summary>
		VARAN,

		/// <summary>
		///     Specifies an abstract channel.
		/// </summary>
		Virtual,

		/// <summary>
		///     Specifies a channel to focus a spot- or a positioner welding-gun.
		/// </summary>
		ProgrammableFocusing,

		/// <summary>
		///     Specifes a DeviceNet master channel.
		/// </summary>
		DevicenetMaster,

		/// <summary>
		///     Specifes a DeviceNet slave channel.
		/// </summary>
		DevicenetSlave,

		/// <summary>
		///     Specifes a Profibus CP5614 channel.
		/// </summary>
		ProfibusCP5614,

		/// <summary>
		///     Specifes a Profibus CP5614A2 channel.
		/// </summary>
		ProfibusCP5614A2,

		/// <summary>
		///     Specifes a CIP EtherNetIp channel.
		/// </summary>
		EthernetIp,

		/// <summary>
		/// Values are stored by position, so new members go at the end. Inserting one in the middle
		/// would shift every later value.
		/// </summary>
		DevIo,

		/// <summary>
		/// Listed apart from Ethercat; code that handles Ethercat must check this value as well to
		/// cover it.
		/// </summary>
		EthercatEni,

		/// <summary>
		/// Last member; values above this are undefined when cast from an integer.
		/// </summary>
		ArcLink,
		ArclinkMaster,
		Devio,
		EthercatMaster,
		EthercatSlave,
		InterbusMaster,
		Ppi,
		ProfinetIoMasterFs,
		ProfinetIoMasterRs,
		ProfinetIoMasterSrs,
		ProfinetIoMasterXFc,
		ProfinetIoSlave,
		ProfibusMasterCp5614,
		ProfibusMaster19244,
		Cc204,
		// Names used by the XML generation: the controller's internal buses, and None (no fieldbus, which the
		// generation compares with Unknown).
		None = Unknown,
		Vsp = 101,
		Xfc = 102,
		Kvp = 103,
		Ecb = 104,
		EcbUsed = 105,
		Kcb = 106,
		ProfinetClassC = 107,
		// Name used by the KRC I/O adapter: a device on the controller's Ethernet (EtherNet/IP).
		Ethernet = EthernetIp,
	}
}
