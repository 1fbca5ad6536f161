/*
 * Holds the resource path strings for the trace diagram and settings icons.
 */
namespace LanviTix.Trace.Icons
{
	public static class IconNames
	{
		public static readonly string DiagramIcon = "Trace/diagram";
		public static readonly string SettingsIcon = "Trace/settings";
	}
}
