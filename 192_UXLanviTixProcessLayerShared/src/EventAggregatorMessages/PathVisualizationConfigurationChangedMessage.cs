namespace UX.LanviTix.ProcessLayer.Shared.EventAggregatorMessages
{
	/// <summary>
	/// Message published when the path visualization configuration changed.
	/// </summary>
	public sealed class PathVisualizationConfigurationChangedMessage
	{
	}
}
