using Syritia.ObjectStore;

using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// "Delete Button"
    /// </summary>
    public interface IDeleteDeviceControllerCommand : ICommand
    {
        /// <summary>
        /// The DeviceController to delete
        /// </summary>
        IDeviceController DeviceController { get; set; }
        
        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="deviceController">
        /// The controller which should be deleted
        /// </param>
        void Execute(IDeviceController deviceController);
    }
}
