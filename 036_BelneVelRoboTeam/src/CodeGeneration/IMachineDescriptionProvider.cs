using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.RoboTeam.CodeGeneration
{
    /// <summary>
    /// Describes a kinematic machine for the machine entries of the controller files.
    /// </summary>
    public interface IMachineDescriptionProvider
    {
        MachineDescription GetDescription(IKinematicMachine machine);
    }
}
