using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.AtomsServicesInterfaces.KinematicMachineServices
{
    /// <summary>
    /// Services bound to one kinematic machine.
    /// </summary>
    public interface IKinematicMachineServices
    {
        /// <summary>
        /// Gets the kinematic machine.
        /// </summary>
        IKinematicMachine KinematicMachine { get; }

        /// <summary>
        /// Gets the type of kinematic machine.
        /// </summary>
        KinematicType GetTypeOfKinematic();
    }
}
