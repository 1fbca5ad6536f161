using BelneVel.Vrp.Base;

namespace BelneVel.Vrp.VirtualChannel
{
	/// <summary>
	/// A message on the remote desktop virtual channel "TSCS" shared with the controller.
	/// </summary>
	public class VirtualChannelMessage : VirtualChannelMessageBase
	{
		/// <summary>
		/// The name of the virtual channel the pendant and the controller talk on.
		/// </summary>
		public const string TscsChannelName = "TSCS";

		/// <summary>
		/// Initializes a new instance of the <see cref="VirtualChannelMessage"/> class.
		/// </summary>
		/// <param name="channelData">The message text (must not be empty).</param>
		public VirtualChannelMessage(string channelData)
			: base(TscsChannelName, channelData)
		{
		}
	}
}
