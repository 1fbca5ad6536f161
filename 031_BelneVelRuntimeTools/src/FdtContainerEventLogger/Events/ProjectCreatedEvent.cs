/*
 * Log entry for a project-created notification; the event arguments are not kept.
 */
using Syritia.Fdt.Container;
namespace BelneVel.RuntimeTools.FdtContainerEventLogger.Events
{
	public class ProjectCreatedEvent : AEvent
	{
		public ProjectCreatedEvent(object sender, ProjectCreatedEventArgs e)
			: base(sender, "ProjectCreated")
		{
		}
	}
}
