using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Execution
{
    /// <summary>
    /// The KRL robot executor extensions.
    /// </summary>
    public static class ExecutionExtensions
    {
        /// <summary>
        /// Gets the active KRL robot executor of the simulation component.
        /// </summary>
        /// <param name="component">The simulation component.</param>
        public static IKrlRobotExecutor GetKrlExecutor(this ISimComponent component)
        {
            // Returns null when the component has no KRL executor behavior.
            IKrlRobotExecutor executor = component.Behaviors.OfType<IKrlRobotExecutor>().FirstOrDefault();
            return executor;
        }

        /// <summary>
        /// Gets the motion controller for the the robot supporting the simulation component. This
        /// method will return null if the component doesn't represent a robot, it's missing a
        /// robot executor or the robot executor's RRS dll isn't loaded and initialized.
        /// </summary>
        public static IRrsMotionController GetMotionController(this ISimComponent component)
        {
            if (component == null)
            {
                throw new System.ArgumentNullException(nameof(component));
            }

            // Only robot and executor are null-checked; the controller and instance calls after
            // them are not guarded.
            return component.GetRobot()?.Executor?.RrsRobotController.GetRrsRobotInstance().GetMotionController();
        }
    }
}
