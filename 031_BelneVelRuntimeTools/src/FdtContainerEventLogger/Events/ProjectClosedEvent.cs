/*
 * Log entry for a project-closed notification; the event arguments are not kept.
 */
using Syritia.Fdt.Container;
namespace BelneVel.RuntimeTools.FdtContainerEventLogger.Events
{
	public class ProjectClosedEvent : AEvent
	{
		public ProjectClosedEvent(object sender, ProjectClosedEventArgs e)
			: base(sender, "ProjectClosed")
		{
		}
	}
}
