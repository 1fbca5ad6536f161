/*
 * Helpers that read a controller's version from its module text and reach a robot's motion
 * controller.
 */
using System;
using TelveVo.Create3D;
using TelveVo.Create3D.Rrs.Landalia;

namespace LanviTix.Utils.Utilities
{
    public static class RrsRobotControllerExtensions
    {
        public static Version GetVersion(this IRrsRobotController target)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Removes the literal, trims, then parses: "LANDALIA 8.3" gives 8.3. Any remainder
            // that is not a version string makes Version.Parse throw.
            return Version.Parse(target.RcsModule.Replace("LANDALIA", string.Empty).Trim());
        }

        public static IRrsLandaliaMotionController GetRrsMotionController(this IRobot target)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Any step may yield null, in which case the method returns null instead of throwing.
            return (target.Component.GetBehavior(BehaviorType.MotionController) as IRrsRobotController)?.GetRrsRobotInstance()?.GetMotionController() as IRrsLandaliaMotionController;
        }
    }
}
