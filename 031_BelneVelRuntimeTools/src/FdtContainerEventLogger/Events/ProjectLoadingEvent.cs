/*
 * Log entry for a project-loading notification; its event arguments are discarded.
 */
using Syritia.Fdt.Container;
namespace BelneVel.RuntimeTools.FdtContainerEventLogger.Events
{
	public class ProjectLoadingEvent : AEvent
	{
		public ProjectLoadingEvent(object sender, ProjectLoadingEventArgs e)
			: base(sender, "ProjectLoading")
		{
		}
	}
}
