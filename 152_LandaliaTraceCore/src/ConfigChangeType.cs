namespace Landalia.Trace.Core
{
	/// <summary>
	/// Enumeration of different types of configuration change requests
	/// </summary>
	public enum ConfigChangeType
	{
		/// <summary>
		/// Trace selected robot
		/// </summary>
		SelectedRobot,

		/// <summary>
		/// Trace visualized channel group
		/// </summary>
		SelectedGroup,

		/// <summary>
		/// Trace selected channel
		/// </summary>
		SelectedChannel,

		/// <summary>
		/// Visibility of the trace channel
		/// </summary>
		ChannelVisualization
	}
}
