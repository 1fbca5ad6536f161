using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
    public static class RobotFrameExtensions
    {
        /// <summary>
        /// Returns the visual component to which the robot frame belong to.
        /// </summary>
        public static ISimComponent GetOwnerComponent(this IRobotFrame robotFrame)
        {
            // Null when the frame has no valid owning controller, for example a frame placed in a
            // robot collection, or when the controller has no node.
            return robotFrame.GetOwnerRobotController()?.Node?.Component;
        }

        /// <summary>
        /// Returns the robot controller to which the robot frame belong to. Note that robot frames which
        /// are placed in a robot collection do not necessarily have an owner.
        /// </summary>
        public static IRobotController GetOwnerRobotController(this IRobotFrame robotFrame)
        {
            // A controller that is no longer valid counts as no owner, so callers never get back a
            // controller whose component was removed.
            return robotFrame.Behavior as IRobotController is IRobotController robotController && robotController.IsValid
                ? robotController
                : null;
        }

        public static bool IsTool(this IRobotFrame robotFrame)
        {
            // Every frame that is not a base frame counts as a tool frame.
            return !robotFrame.IsBaseFrame;
        }

        public static bool IsBase(this IRobotFrame robotFrame)
        {
            return robotFrame.IsBaseFrame;
        }
    }
}
