using Syritia.ObjectStore;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Remove device form controller command
    /// </summary>
    public interface IRemoveDeviceFromControllerCommand : ICommand
    {
        /// <summary>
        /// Remove this device from device controller
        /// </summary>
        IActiveDevice Device { get; set; }
        
        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="device">
        /// The device to remove.
        /// </param>
        void Execute(IActiveDevice device);
    }
}
