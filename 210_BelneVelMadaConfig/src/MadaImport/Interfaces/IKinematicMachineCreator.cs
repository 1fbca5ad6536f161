/*
 * Builds a kinematic machine from the information an IKinematicMachineInformationProvider exposes.
 */
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;

namespace BelneVel.MadaConfig.MadaImport.Interfaces
{
  public interface IKinematicMachineCreator
  {
    IKinematicMachine CreateMachine(IKinematicMachineInformationProvider infoProvider);
  }
}
