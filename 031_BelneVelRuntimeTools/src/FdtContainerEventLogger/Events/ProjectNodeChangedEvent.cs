/*
 * Log entry named "ProjectNodeChanged" for a node rename; it keeps the sender and arguments only
 * in private fields.
 */
using Syritia.Fdt.Container;
namespace BelneVel.RuntimeTools.FdtContainerEventLogger.Events
{
	public class ProjectNodeChangedEvent : AEvent
	{
		private object sender;
		private ProjectNodeNameChangedEventsArgs e;
		public ProjectNodeChangedEvent(object sender, ProjectNodeNameChangedEventsArgs e)
			: base(sender, "ProjectNodeChanged")
		{
			this.sender = sender;
			this.e = e;
		}
	}
}
