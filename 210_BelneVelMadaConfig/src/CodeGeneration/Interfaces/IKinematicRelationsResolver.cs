/*
 * Answers how one kinematic machine relates to a robot: as tool, base, robot-root or external-tool
 * kinematic. It also finds the robot belonging to a device controller.
 */
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.MadaConfig.CodeGeneration.Interfaces
{
  public interface IKinematicRelationsResolver
  {
    /// <summary>
    /// In each relation check, the robot comes first and the other machine second.
    /// </summary>
    bool IsToolKinematic(IKinematicMachine robot, IKinematicMachine machine);
    bool IsBaseKinematic(IKinematicMachine robot, IKinematicMachine machine);
    bool IsRobRootKinematic(IKinematicMachine robot, IKinematicMachine machine);
    bool IsExternalTool(IKinematicMachine robot, IKinematicMachine machine);
    IKinematicMachine GetRobot(IDeviceController controller);
  }
}
