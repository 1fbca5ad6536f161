using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions.RobotFrame
{
	/// <summary>
	/// Represents the static main class for managing RobotFrames  (like Framename  e.g.)
	/// </summary>
	public static class RobotFrameExtensions
	{
		/// <summary>
		/// Methode to find Frame name.
		/// </summary>
		/// <param name="frame">Instance of IRobotFrame.</param>
		public static string GetFrameName(this IRobotFrame frame)
		{
			if (frame != null)
			{
				if (!frame.IsValid)
				{
					// Gives a readable placeholder for a stale wrapper instead of reading Name
					// from it.
					return "Invalid Wrapper";
				}
				return frame.Name;
			}
			// Returns a text marker rather than null, so the result can be used directly for
			// display.
			return "NULL";
		}
	}
}
