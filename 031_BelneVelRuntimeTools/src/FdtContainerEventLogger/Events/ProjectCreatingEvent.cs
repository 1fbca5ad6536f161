/*
 * Log entry for a project-creating notification; its event arguments are discarded.
 */
using Syritia.Fdt.Container;
namespace BelneVel.RuntimeTools.FdtContainerEventLogger.Events
{
	public class ProjectCreatingEvent : AEvent
	{
		public ProjectCreatingEvent(object sender, ProjectCreatingEventArgs e)
			: base(sender, "ProjectCreating")
		{
		}
	}
}
