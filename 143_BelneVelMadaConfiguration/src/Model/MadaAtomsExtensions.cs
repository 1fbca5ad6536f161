/*
 * Extension helpers that find the kinematic machine an object belongs to and read whether a
 * machine is a robot.
 */
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Model
{
    public static class MadaAtomsExtensions
    {
        /// <summary>
        /// Checks the type in order: a machine returns itself, a kinematic node returns its
        /// KinematicMachine, and a drive goes through DriveExtensions. Any other type, or null,
        /// yields null.
        /// </summary>
        public static IKinematicMachine GetMachine(this INamedDomainObject madaObject)
        {
            if (madaObject is IKinematicMachine machine)
            {
                return  machine;
            }
            if (madaObject is IKinematicNode kinematicNode)
            {
                return kinematicNode.KinematicMachine;
            }
            if (madaObject is IDrive drive)
            {
                return DriveExtensions.GetMachine(drive);
            }
            return null;
        }

        public static bool IsRobot([NotNull] this IKinematicMachine machine)
        {
            return machine.IsRobot;
        }
    }
}
