namespace BelneVel.SignalConnection.Common
{
	/// <summary>
	///     Specify the type of the connection.
	/// </summary>
	public enum ConnectionType
	{
		/// <summary>
		/// Default value 0, so an uninitialized or unset field reads as Unknown.
		/// </summary>
		Unknown,

		/// <summary>
		///     Specifies a connection of a io-link channel.
		/// </summary>
		IoLink,

		/// <summary>
		///     Specifies a connection of a robot application. Applications are e.g. soft-PLC, robot-software, field-bus communication, etc.
		/// </summary>
		Application,

		/// <summary>
		///     Specifies a connection of a fieldbus. Fieldbuses are e.g. Profibus, Profinet, Devicenet, etc.
		/// </summary>
		Fieldbus,

		/// <summary>
		///     Specifies a connection to map an in- or output signal to a Profinet routing. This is a special connection type as cyclic connection in another direction is generated.
		/// </summary>
		ProfinetIoRouting,

		/// <summary>
		///     Specifies a connection in a signal declaration, where the symbol of the signal can be referenced.
		/// </summary>
		SignalDeclaration,

		/// <summary>
		///     Specifies a virtual connection in a signal declaration.
		/// </summary>
		Virtual,

		/// <summary>
		///     Specifies a connection in a bin declaration, where the symbol of the signal can be referenced.
		/// </summary>
		BinaryDeclaration,
		// A connection between two applications of the controller (name used by the XML generation).
		InterApplication = 100,
	}
}
