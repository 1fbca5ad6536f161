/*
 * Classifies a variant from its robot properties, checking in a fixed order where the first match
 * wins: no robot properties gives Unknown, then Delta kinematics, then Scara, then Portal, and
 * Robot for everything else.
 */
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs.Machines
{
    public static class MachineClassExtension
    {
        public static MachineClass GetMachineClass(this MachineVariant machineVariant)
        {
            if (machineVariant.RobotProperties == null)
            {
                return MachineClass.Unknown;
            }
            if (machineVariant.RobotProperties.KinematicClass == KinematicClass.Delta)
            {
                return MachineClass.Delta;
            }
            // Cases with a Cartesian wrist skip both Scara and Portal and fall through to Robot.
            if (machineVariant.RobotProperties.MainAxisModelType == MainAxisModelType.Cartesian
                && machineVariant.RobotProperties.WristAxisModelType != WristAxisModelType.Cartesian)
            {
                return MachineClass.Scara;
            }
            if (machineVariant.RobotProperties.MainAxisModelType == MainAxisModelType.Linear
                && machineVariant.RobotProperties.WristAxisModelType != WristAxisModelType.Cartesian)
            {
                return MachineClass.Portal;
            }
            return MachineClass.Robot;
        }
    }
}
