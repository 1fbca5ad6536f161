using Syritia.ObjectStore;

using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command for adding an online device controller to the cell.
    /// </summary>
    public interface IAddOnlineDeviceControllerToCellCommand : ICommand
    {
        /// <summary>
        /// The device info which was given to the Execute method
        /// </summary>
        FullDeviceInfo DeviceInfo { get; }

        /// <summary>
        /// Executes the command using the given <see cref="T:BelneVel.Contracts.DeviceInfoService.FullDeviceInfo"/>.
        /// </summary>
        /// <param name="deviceInfo">
        /// The <see cref="T:BelneVel.Contracts.DeviceInfoService.FullDeviceInfo"/> used to create the object data.
        /// </param>
        void Execute(FullDeviceInfo deviceInfo);
    }
}
