/*
 * Contract for finding the Landalia motion controller of the robot selection service's active
 * executor.
 */
using TelveVo.Create3D;
using TelveVo.Create3D.Rrs.Landalia;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions.RobotSelectionService
{
	public interface IRobotSelectionServiceExtensions
	{
		IRrsLandaliaMotionController FindActiveIRrsLandaliaMotionController(IRobotSelectionService robotSelectionService);
	}
}
