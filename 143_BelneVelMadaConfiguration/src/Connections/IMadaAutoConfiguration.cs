/*
 * Contract for automatic configuration with three calls. The first turns kinematic machines and
 * controller components into configuration proposals. The second picks one device controller for a
 * given proposal from the available ones. The third builds controller proposals from machines,
 * components and available controllers.
 */
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.MadaConfiguration.Connections
{
    public interface IMadaAutoConfiguration
    {
        IList<ConfigurationProposal> GetConfigurationProposals(
            IEnumerable<IKinematicMachine> kinematicMachines, IEnumerable<IControllerComponent> controllerComponents);

        IDeviceController GetBestMatchingController(
            ConfigurationProposal configurationProposal, IEnumerable<IDeviceController> availableControllers);

        IList<ControllerProposal> GetControllerProposals(
            ICollection<IKinematicMachine> kinematicMachines,
            ICollection<IControllerComponent> controllerComponents,
            ICollection<IDeviceController> availableControllers);
    }
}
