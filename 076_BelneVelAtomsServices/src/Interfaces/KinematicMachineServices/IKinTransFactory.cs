using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.AtomsServices.Interfaces.KinematicMachineServices
{
  /// <summary>
  /// Factory for inverse and forward kinematic transformer objects
  /// </summary>
  public interface IKinTransFactory : System.ComponentModel.IComponent
  {
    /// <summary>
    /// Gets the backward Transformer for a given kinematic machine
    /// </summary>
    /// <param name="machine">The machine.</param>
    /// <returns></returns>
    IKinTransInverse GetBackward(IKinematicMachine machine);

    /// <summary>
    /// Gets the forward Transformer for a given kinematic machine
    /// </summary>
    /// <param name="machine">The machine.</param>
    /// <returns></returns>
    IKinTransForward GetForward(IKinematicMachine machine);
  }
}
