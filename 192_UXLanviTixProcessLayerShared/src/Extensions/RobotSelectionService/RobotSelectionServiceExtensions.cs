using TelveVo.Create3D;
using TelveVo.Create3D.Rrs.Landalia;
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions.RobotSelectionService
{
	/// <summary>
	/// Represents the static main class for managing RobotSelectionServive  (like finding IRrsLandaliaMotionController e.g.)
	/// Contains an implementation of an <see cref="IRobotSelectionServiceExtensions"/> acceesing the implementation.
	/// </summary>
	public static class RobotSelectionServiceExtensions
	{
		/// <summary>The actual implementation.</summary>
		public static IRobotSelectionServiceExtensions Implementation { get; set; } = new RobotSelectionServiceExtensionsImplementation();

		/// <summary>
		/// Methode to find RrsLandaliaMotionController of the ActiveExecuter in a <paramref name="robotSelectionService"/>.
		/// </summary>
		/// <param name="robotSelectionService">The robot selection service.</param>
		public static IRrsLandaliaMotionController FindActiveIRrsLandaliaMotionController(this IRobotSelectionService robotSelectionService)
		{
			// Delegates to the replaceable Implementation; the default one throws on a null
			// service and returns null when no robot executor is active.
			return Implementation.FindActiveIRrsLandaliaMotionController(robotSelectionService);
		}
	}
}
