using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Provides a service class to create IKinematicMachineServices instance for specific kinematic model.
    /// </summary>
    public interface IKinematicMachineServicesFactory
    {
        /// <summary>
        /// Gets the kinematic machine services.
        /// </summary>
        /// <param name="madaServices">MADA services.</param>
        /// <param name="machine">The kinematic machine.</param>
        /// <param name="environmentInfo">Information about target environment.</param>
        IKinematicMachineServices GetKinematicMachineServices(IMadaServices madaServices, IKinematicMachine machine, EnvironmentInfo environmentInfo);
    }
}
