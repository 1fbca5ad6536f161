/*
 * Exposes one shared static TraceSwitch, General, for application-wide trace levels.
 */
namespace BelneVel
{
	public sealed class TraceSwitches
	{
		public TraceSwitches()
		{
		}

		public static System.Diagnostics.TraceSwitch General = new System.Diagnostics.TraceSwitch("General", "Entire Application");
	}
}
