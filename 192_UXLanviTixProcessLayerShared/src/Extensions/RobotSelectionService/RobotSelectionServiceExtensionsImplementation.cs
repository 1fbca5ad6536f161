/*
 * Finds the Landalia motion controller for the executor that the robot selection service marks as
 * active.
 */
using System;
using TelveVo.Create3D;
using TelveVo.Create3D.Rrs.Landalia;
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions.RobotSelectionService
{
	/// <summary>The implementation for the <see cref="RobotSelectionServiceExtensions"/>.</summary>
	public class RobotSelectionServiceExtensionsImplementation : IRobotSelectionServiceExtensions
	{
		/// <summary>
		/// Implementation of <see cref="RobotSelectionServiceExtensions.FindActiveIRrsLandaliaMotionController"/>.
		/// </summary>
		/// <inheritdoc cref="RobotSelectionServiceExtensions.FindActiveIRrsLandaliaMotionController"/>
		public IRrsLandaliaMotionController FindActiveIRrsLandaliaMotionController(IRobotSelectionService robotSelectionService)
		{
			if (robotSelectionService == null)
			{
				throw new ArgumentNullException(nameof(robotSelectionService));
			}

			// Only a robot executor is followed; any other active executor, or none, yields null.
			if (robotSelectionService.ActiveExecutor is IRobotExecutor robotExecutor)
			{
				// Walks from the executor's node component to its robot, then through that robot's
				// executor, controller instance and motion controller; the as-cast gives null for
				// a non-Landalia controller.
				return robotExecutor.Node.Component.GetRobot().Executor.RrsRobotController.GetRrsRobotInstance().GetMotionController() as IRrsLandaliaMotionController;
			}

			return null;
		}
	}
}
