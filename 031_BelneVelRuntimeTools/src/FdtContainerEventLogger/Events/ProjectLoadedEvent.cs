/*
 * Log entry for a project-loaded notification; the event arguments are not kept.
 */
using Syritia.Fdt.Container;
namespace BelneVel.RuntimeTools.FdtContainerEventLogger.Events
{
	public class ProjectLoadedEvent : AEvent
	{
		public ProjectLoadedEvent(object sender, ProjectLoadedEventArgs e)
			: base(sender, "ProjectLoaded")
		{
		}
	}
}
