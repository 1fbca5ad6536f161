namespace BelneVel.SignalConnection.Common
{
	/// <summary>
	///     An binary configuration of a LANDALIA device.
	/// </summary>
	public interface IBinConfigurationDom : IConfigurationDom
	{
		/// <summary>
		///     Gets the file content of the bin file for external DTMs.
		/// </summary>
		byte[] FileContent { get; }
	}
}
