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
		ChannelVisualization,

		/// <summary>
		/// A robot was selected: the diagram is completely reinitialized
		/// </summary>
		FullReInit,

		/// <summary>
		/// A channel was added in the diagram configuration: axes and lines are reinitialized
		/// </summary>
		DiagramConfigChanged,

		/// <summary>
		/// The channel subset of the diagram configuration changed
		/// </summary>
		DiagramSubsetConfigChanged,

		/// <summary>
		/// The channel range of the diagram configuration changed
		/// </summary>
		DiagramRangeConfigChanged
	}
}
