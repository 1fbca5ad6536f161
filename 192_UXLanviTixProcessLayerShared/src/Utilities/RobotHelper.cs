/*
 * Returns the world transformation of a robot's world node, starting from a component, a robot or
 * a robot controller. Each overload walks down to the controller's RobotWorldNode and checks
 * validity at every step. When any link is null or invalid, the result is Matrix.Identity. One
 * shared instance is reached through Instance; it is created on the first read and can be replaced
 * by any non-null value.
 */
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Shared.Utilities
{
    public class RobotHelper : IRobotHelper
    {
        private static IRobotHelper _instance;
        

        /// <summary>
        /// Private, so instances come only from the Instance getter.
        /// </summary>
        private RobotHelper()
        {
            
        }

        public Matrix GetNullBaseInWorld(ISimComponent robot)
        {
            var robotWorldNode =
                robot?.ValidOrDefault()?.GetRobot()?.ValidOrDefault()?.RobotController?.ValidOrDefault()
                    ?.RobotWorldNode?.ValidOrDefault();

            if (Utils.IsNotNullAndIsValid(robotWorldNode))
            {
                return robotWorldNode.TransformationInWorld;
            }

            return Matrix.Identity;
        }

        public Matrix GetNullBaseInWorld(IRobot robot)
        {
            var robotWorldNode =
                robot?.ValidOrDefault()?.RobotController?.ValidOrDefault()?.RobotWorldNode?.ValidOrDefault();

            if (Utils.IsNotNullAndIsValid(robotWorldNode))
            {
                return robotWorldNode.TransformationInWorld;
            }

            return Matrix.Identity;
        }

        public Matrix GetNullBaseInWorld(IRobotController robot)
        {
            var robotWorldNode =
                robot?.ValidOrDefault()?.RobotWorldNode?.ValidOrDefault();

            if (Utils.IsNotNullAndIsValid(robotWorldNode))
            {
                return robotWorldNode.TransformationInWorld;
            }

            return Matrix.Identity;
        }

        public static IRobotHelper Instance
        {
            get =>
                _instance ?? (Instance = new RobotHelper());
            set
            {
                // A null assignment is ignored, so reading Instance never returns null.
                if (value != null)
                {
                    _instance = value;
                }
            }
        }
    }
}
