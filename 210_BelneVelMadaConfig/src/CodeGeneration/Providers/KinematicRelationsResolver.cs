using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;

namespace BelneVel.MadaConfig.CodeGeneration.Providers
{
    /// <summary>
    /// Tells how an external kinematic is placed relative to the robot: carrying the robot (RobRoot),
    /// carried by it (tool), moved by it as external tool, or else standing apart (base).
    /// </summary>
    public class KinematicRelationsResolver : IKinematicRelationsResolver
    {
        private static KinematicRelationsResolver instance;

        public static IKinematicRelationsResolver GetInstance()
        {
            return instance ?? (instance = new KinematicRelationsResolver());
        }

        public bool IsToolKinematic(IKinematicMachine robot, IKinematicMachine machine)
        {
            return IsKinematicPredecessor(machine, robot);
        }

        public bool IsBaseKinematic(IKinematicMachine robot, IKinematicMachine machine)
        {
            return !this.IsToolKinematic(robot, machine) && !this.IsRobRootKinematic(robot, machine) && !this.IsExternalTool(robot, machine);
        }

        public bool IsRobRootKinematic(IKinematicMachine robot, IKinematicMachine machine)
        {
            return IsKinematicPredecessor(robot, machine);
        }

        public bool IsExternalTool(IKinematicMachine robot, IKinematicMachine machine)
        {
            return machine.MotionMasters.Contains(robot);
        }

        public IKinematicMachine GetRobot(IDeviceController controller)
        {
            return controller.ActiveDevices.OfType<IKinematicMachine>().FirstOrDefault(m => m.KinematikType == KinematicTypeEnum.Robot);
        }

        /// <summary>
        /// True when the first geometric state of the object hangs from a node of the possible predecessor.
        /// </summary>
        private static bool IsKinematicPredecessor(IPhysicalObject kinematicMachine, IKinematicMachine possiblePredecessor)
        {
            var reference = kinematicMachine?.GeometricStates.Count > 0 ? kinematicMachine.GeometricStates[0].ParentFrame : null;
            var node = reference?.PhysicalObject as IKinematicNode;
            return node != null && node.KinematicMachine == possiblePredecessor;
        }
    }
}
