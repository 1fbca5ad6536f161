namespace UX.LanviTix.ProcessLayer.Shared.EventAggregatorMessages
{
	/// <summary>
	/// Message published when teaching stopped.
	/// </summary>
	public sealed class TeachingStoppedMessage
	{
	}
}
