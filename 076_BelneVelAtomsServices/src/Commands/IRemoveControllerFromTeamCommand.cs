using Syritia.ObjectStore;

using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// The remove controller from team command.
    /// </summary>
    public interface IRemoveControllerFromTeamCommand : ICommand
    {
        /// <summary>
        /// Gets or sets the device controller.
        /// </summary>
        /// <value>
        /// The device controller.
        /// </value>
        IDeviceController DeviceController { get; set; }

        /// <summary>
        /// Indicates if the command executed succesfully.
        /// </summary>
        bool Success { get; }

        /// <summary>
        ///     Executes the command with the given parameters.
        /// </summary>
        /// <param name="deviceController">
        /// The device controller.
        /// </param>
        void Execute(IDeviceController deviceController);
    }
}
