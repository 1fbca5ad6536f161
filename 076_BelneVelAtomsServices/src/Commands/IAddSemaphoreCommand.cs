using Syritia.ObjectStore;

using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command to create a semaphore on a <see cref="IRoboTeam"/>.
    /// </summary>
    public interface IAddSemaphoreCommand : ICommand
    {
        /// <summary>
        /// The team the semaphore is added to.
        /// </summary>
        IRoboTeam Team { get; }

        /// <summary>
        /// Master of the team and the semaphore.
        /// </summary>
        IDeviceController Master { get; set; }

        /// <summary>
        /// Executes the command with the team instance of the master <see cref="IDeviceController"/>.
        /// </summary>
        /// <param name="masterController">
        /// The controller that is set as master on the team.
        /// </param>
        void Execute(IDeviceController masterController);
    }
}
