namespace BelneVel.SignalConnection.Common
{
	/// <summary>
	///     Specifies the format of analog signal connections.
	/// </summary>
	public enum AnalogFormat
	{
		/// <summary>
		///     Unknown format.
		/// </summary>
		Unknown,

		/// <summary>
		///     Signal has an unsigned format to control the value range - (0 up to 27648)
		/// </summary>
		Unsigned,

		/// <summary>
		///     Signal has a signed format with to control value range - (-16384 up to 16384)
		/// </summary>
		Signed,
	}
}
