/*
 * Log entry for a project-closing notification; its event arguments are discarded.
 */
using Syritia.Fdt.Container;
namespace BelneVel.RuntimeTools.FdtContainerEventLogger.Events
{
	public class ProjectClosingEvent : AEvent
	{
		public ProjectClosingEvent(object sender, ProjectClosingEventArgs e)
			: base(sender, "ProjectClosing")
		{
		}
	}
}
