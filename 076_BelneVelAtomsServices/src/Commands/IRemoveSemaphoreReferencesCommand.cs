using Syritia.ObjectStore;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command to remove all semapahore references on a <see cref="IDeviceController"/>.
    /// </summary>
    public interface IRemoveSemaphoreReferencesCommand : ICommand
    {
        /// <summary>
        /// The <see cref="IDeviceController"/> from which the semaphore references should be removed.
        /// </summary>
        IDeviceController DeviceController { get; set; }

        /// <summary>
        /// Executes the command with the given <see cref="IDeviceController"/>
        /// </summary>
        /// <param name="controller">
        /// The <see cref="IDeviceController"/> from which all semaphore references should be removed.
        /// </param>
        void Execute(IDeviceController controller);

        /// <summary>
        /// Executes the command removing all <see cref="ISemaphoreReference"/>s of the given <see cref="ISemaphore"/> from the given <see cref="IDeviceController"/>
        /// </summary>
        /// <param name="controller">
        /// The <see cref="IDeviceController"/> from which the semaphore references should be removed.
        /// </param>
        /// <param name="semaphore">
        /// The <see cref="ISemaphore"/> to remove the references to.
        /// </param>
        void Execute(IDeviceController controller, ISemaphore semaphore);
    }
}
