/*
 * Maps either a whole kinematic machine or a single end node to a MechType value.
 */
namespace BelneVel.ToolBaseManagement.FileHandling.IntermediateModel
{
  using Atoms.KinematicMachine;

  public interface IMachineTypeResolver
  {
    MechType GetMechType(IKinematicMachine machine);

    MechType GetMechType(IKinematicNode endNode);
  }
}
