using Syritia.Fdt.Container;
using BelneVel.RuntimeTools.FdtContainerEventLogger.Events;

namespace BelneVel.RuntimeTools.FdtContainerEventLogger
{
	/// <summary>
	/// Event wrapper for ProjectNodeNameChangedEventsArgs.
	/// </summary>
	public class ProjectNodeNameChangedEvent : AEvent
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectNodeNameChangedEvent"/> instance.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">ProjectNodeNameChangedEvent arguments.</param>
		public ProjectNodeNameChangedEvent(object sender, ProjectNodeNameChangedEventsArgs e)
			: base(sender, "ProjectNodeNameChanged")
		{
		}
	}
}
