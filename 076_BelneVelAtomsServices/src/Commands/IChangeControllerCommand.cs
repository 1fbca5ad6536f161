using Syritia.ObjectStore;

using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command for changing the instance of an <see cref="IDeviceController"/>.
    /// </summary>
    public interface IChangeControllerCommand : ICommand
    {
        /// <summary>
        /// The DeviceController.
        /// </summary>
        IDeviceController DeviceController { get; set; }
        
        /// <summary>
        /// The new DeviceController.
        /// </summary>
        IDeviceController NewDeviceController { get; set; }

        /// <summary>
        /// Executes the command with the given parameters.
        /// </summary>
        /// <param name="deviceController">
        /// The existing controller.
        /// </param>
        /// <param name="newDeviceController">
        /// The new controller.
        /// </param>
        void Execute(IDeviceController deviceController, IDeviceController newDeviceController);
    }
}
