namespace UX.LanviTix.ProcessLayer.Shared.EventAggregatorMessages
{
	/// <summary>
	/// Message published when teaching started.
	/// </summary>
	public sealed class TeachingStartedMessage
	{
	}
}
